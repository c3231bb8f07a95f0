/*
 * A tree of scene nodes, each with an ordered list of transform items whose product places the
 * node in its parent's space. Nodes keep no parent link: GetParent searches down from a root, so
 * methods that walk upward take that root and search again at each step. Bounding boxes and
 * materials are gathered from the children. Clone copies the tree downward and lets each node type
 * copy its own content, and MergeDuplicateChilds folds matching content-free siblings into one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace EvviRex.ObjectModel3D
{
    public class SceneGraphNode
    {
        private List<SceneGraphNode> mChildren;
        private List<TransformItem> mTransform;
        private bool mEmptyLOD;
        /// <summary>
        /// Starts at -1; IsDuplicate only merges nodes whose LOD and EmptyLOD values match.
        /// </summary>
        private int mLOD = -1;

        public SceneGraphNode()
        {
            mChildren = new List<SceneGraphNode>();
            mTransform = new List<TransformItem>();
        }

        [Browsable(false)]
        public List<SceneGraphNode> NodeList
        {
            get
            {
                // Pre-order list: this node first, then each child's whole subtree in child order.
                // It is rebuilt on every read, so adding to it does not change the tree.
                List<SceneGraphNode> result = new List<SceneGraphNode>();
                result.Add(this);
                foreach (SceneGraphNode child in Children)
                {
                    result.AddRange(child.NodeList);
                }
                return result;
            }
        }

        [Browsable(false)]
        public virtual List<Material> MaterialList
        {
            get
            {
                // The base node lists only what its children report. A material reported by
                // several children appears once, at its first place, as judged by Contains.
                List<Material> result = new List<Material>();
                foreach (SceneGraphNode child in Children)
                {
                    foreach (Material mat in child.MaterialList)
                    {
                        if (!result.Contains(mat))
                        {
                            result.Add(mat);
                        }
                    }
                }
                return result;
            }
        }
    	
	    /// <summary>
	    /// Child boxes are moved into this node's space by transforming all eight corners, so a
	    /// rotated or mirrored child is still covered.
	    /// </summary>
	    public virtual BoundingBox GetBoundingBox()
	    {
	        // With no children the result is a fresh BoundingBox; otherwise each child's box is
	        // moved into this node's space and added with the += operator.
	        BoundingBox bbox = new BoundingBox();
            foreach (SceneGraphNode child in Children)
            {
                BoundingBox cbb = child.GetBoundingBox();
                Transformation trans = child.GetTransformation();
                Vector3d first = trans.Apply(cbb.min);
                BoundingBox moved = new BoundingBox() { min = first, max = first };
                // Corner 0 is cbb.min, already used as the start. The bits of corner pick max over
                // min: bit 1 for x, bit 2 for y, bit 4 for z, so corner 5 (binary 101) is (max.x,
                // min.y, max.z).
                for (int corner = 1; corner < 8; corner++)
                {
                    Vector3d c = trans.Apply(new Vector3d((corner & 1) == 0 ? cbb.min.x : cbb.max.x, (corner & 2) == 0 ? cbb.min.y : cbb.max.y, (corner & 4) == 0 ? cbb.min.z : cbb.max.z));
                    moved.min = new Vector3d(Math.Min(moved.min.x, c.x), Math.Min(moved.min.y, c.y), Math.Min(moved.min.z, c.z));
                    moved.max = new Vector3d(Math.Max(moved.max.x, c.x), Math.Max(moved.max.y, c.y), Math.Max(moved.max.z, c.z));
                }
                bbox += moved;
            }
            return bbox;
	    }

        public virtual bool HasContentTree()
        {
            bool hasContent = HasContent();
            foreach (SceneGraphNode child in Children)
            {
                bool childContent = child.HasContentTree();
                bool childHasContent = child.HasContent();
                if (childContent || childHasContent) hasContent = true;
            }
            return hasContent;
        }

        public virtual bool HasContent()
        {
            return false;
        }

        public Transformation GetTransformation()
        {
            return GetTransformation(0);
        }

        public Transformation GetTransformation(bool ignoreAnimations)
        {
            return GetTransformation(0, ignoreAnimations);
        }

        public Transformation GetTransformation(double time)
        {
            return GetTransformation(time, false);
        }

        public Transformation GetTransformation(double time, bool ignoreAnimations)
        {
            Transformation trans = new Transformation();
            // Walks the list from the end, setting the result to item.Multiply(result) at each
            // step. Starting from a default Transformation, items [A, B] give
            // A.Multiply(B.Multiply(start)). Skipped animations simply drop out of the product.
            for (int ti = Transform.Count - 1; ti >= 0; --ti)
            {
                TransformItem titem = Transform[ti];
                if (ignoreAnimations && titem.IsAnimation()) continue;
                trans = titem.GetTransformation(time).Multiply(trans);
            }
            return trans;
        }

        public List<Animation> GetAnimations()
        {
            List<Animation> anims = new List<Animation>();
            foreach (TransformItem t in Transform)
            {
                if (t is Animation)
                {
                    anims.Add((Animation)t);
                }
            }
            return anims;
        }

        public double GetAnimationLength()
        {
            double length = 0;
            foreach (TransformItem t in Transform)
            {
                // Takes the longest GetLength over every transform item, not only animations, and
                // gives 0 for an empty list.
                if (t.GetLength() > length) length = t.GetLength();
            }
            return length;
        }

        public bool HasAnimation()
        {
            // An item whose length is 0 does not count, so a node with only such items is not
            // animated.
            if (GetAnimationLength() > 0)
            {
                return true;
            }
            return false;
        }

        public bool IsAnimated(SceneGraphNode root)
        {
            // Walks from this node up to, but not including, root, so this must be root or lie
            // below it. When this is root the loop does not run and the result is false.
            for (SceneGraphNode child = this; child != root; child = root.GetParent(child))
            {
                if (child.HasAnimation())
                {
                    return true;
                }
            }
            return false;
        }

        public SceneGraphNode GetAnimationRoot(SceneGraphNode root)
        {
            for (SceneGraphNode child = this; child != root; child = root.GetParent(child))
            {
                if (child.HasAnimation())
                {
                    return child;
                }
            }
            return null;
        }

        [Browsable(false)]
        public int LOD
        {
            get { return mLOD; }
            set { mLOD = value; }
        }

        [Browsable(false)]
        public bool EmptyLOD
        {
            get { return mEmptyLOD; }
            set { mEmptyLOD = value; }
        }

        [Browsable(false)]
        public List<TransformItem> Transform
        {
            get { return mTransform; }
        }

        /// <summary>
        /// Adds the swap of y and z that turns the simulator's axes (y up) into the model's (z up).
        /// The swap is its own inverse, so it also turns model axes into simulator axes.
        /// </summary>
        public void AddTransformToFSAxes()
        {
            Transformation t = new Transformation();
            t.SetRotationByMatrix(1, 0, 0, 0, 0, 1, 0, 1, 0);
            Transform.Add(t);
        }

        /// <summary>
        /// Puts translation animations before rotation animations, so that a node turns first and
        /// then moves. The animations keep the places they share with the other transform items.
        /// </summary>
        public void SortAnimations()
        {
            List<Animation> anims = GetAnimations();
            // Translation animations are those whose first key is a translation; an animation with
            // no keys goes with the rest, which keep their old order.
            List<Animation> sorted = anims.FindAll(delegate(Animation a) { return a.Keys.Count > 0 && a.Keys[0].Type == AnimationKey.AnimationKeyType.Translation; });
            sorted.AddRange(anims.FindAll(delegate(Animation a) { return !sorted.Contains(a); }));
            int next = 0;
            for (int i = 0; i < mTransform.Count; i++)
            {
                // Slots that held animations are refilled in sorted order; e.g. [Fixed, RotAnim,
                // Other, MoveAnim] becomes [Fixed, MoveAnim, Other, RotAnim].
                if (mTransform[i] is Animation) mTransform[i] = sorted[next++];
            }
        }

        /// <summary>
        /// Deep copy of this node and every node under it. Each material is copied once through the
        /// table, so parts that share a material share its copy.
        /// </summary>
        public SceneGraphNode Clone(ConditionalWeakTable<Material, Material> materials)
        {
            // MemberwiseClone copies LOD and EmptyLOD; the two lists are then replaced so the
            // clone does not share them.
            SceneGraphNode clone = (SceneGraphNode)MemberwiseClone();
            clone.mChildren = new List<SceneGraphNode>();
            foreach (SceneGraphNode child in mChildren)
            {
                clone.mChildren.Add(child.Clone(materials));
            }
            clone.mTransform = new List<TransformItem>();
            foreach (TransformItem item in mTransform)
            {
                // Multiplying by a default Transformation, the same start GetTransformation uses,
                // yields a new Transformation for the clone. Items that are neither
                // transformations nor animations are shared with the original.
                if (item is Transformation) clone.mTransform.Add(((Transformation)item).Multiply(new Transformation()));
                else if (item is Animation) clone.mTransform.Add(((Animation)item).Copy());
                else clone.mTransform.Add(item);
            }
            // Called last, once children and transforms are in place, so a subclass copies its own
            // fields on the new node.
            clone.CopyContent(materials);
            return clone;
        }

        /// <summary>
        /// Gives a fresh MemberwiseClone its own copy of what the node type holds beyond the graph.
        /// </summary>
        protected virtual void CopyContent(ConditionalWeakTable<Material, Material> materials)
        {
        }

        public void RemoveChild(SceneGraphNode chld)
        {
            if (Children.Contains(chld))
            {
                Children.Remove(chld);
            }
        }
        public SceneGraphNode GetParent(SceneGraphNode chld)
        {
            // Depth-first search below this node for the node whose Children hold chld; the result
            // is null when chld is this node or is not in the tree.
            if (Children.Contains(chld))
            {
                return this;
            }
            else
            {
                foreach (SceneGraphNode c in Children)
                {
                    if(c.GetParent(chld) != null)
                    {
                        return c.GetParent(chld);
                    }
                }
                return null;
            }
            
        }

        public Transformation GetTotalTransformation(SceneGraphNode node)
        {
            // Includes this node's own transform as the last factor. The do loop uses parent
            // before checking it, so node must lie strictly below this node. For this→A→B, the
            // result is this·A·B.
            Transformation result = node.GetTransformation();
            SceneGraphNode parent = GetParent(node);
            do
            {
                result = parent.GetTransformation().Multiply(result);
                parent = GetParent(parent);
            } while (parent != null);

            return result;
        }

        public Transformation GetTransformation(SceneGraphNode node)
        {
            // Stops before this node, so the result maps node into this node's local space: for
            // this→A→B it is A·B. A node outside the tree gives just its own transform.
            Transformation result = node.GetTransformation();
            for( SceneGraphNode parent = GetParent(node);
                parent != null && parent != this;      
                parent = GetParent(parent))
            {
                result = parent.GetTransformation().Multiply(result);
            }
            return result;
        }

        [Browsable(false)]
        public List<SceneGraphNode> Children
        {
            get { return mChildren; }
        }
    	
	    public void MergeDuplicateChilds()
	    {
            // loop through all childs
            for (int i = 0; i < Children.Count; ++i)
            {
                // select all the other childs to see if they are duplicate
                SceneGraphNode current = Children[i];

                // Each duplicate found gives its children to current and leaves the list; j--
                // makes the next pass look at the child that moved into slot j.
                for (int j = 0; j < Children.Count; ++j)
                {
                    if (i == j) continue;

                    SceneGraphNode other = Children[j];

                    if (current.IsDuplicate(other))
                    {
                        // add all children to the current node
                        foreach (SceneGraphNode node in other.Children)
                        {
                            current.Children.Add(node);
                        }

                        // remove other node
                        Children.Remove(other);
                        j--;
                    }
                }
            }

            // Recursion runs after this level is merged, so children gathered from merged nodes
            // are compared with each other too.
            foreach (SceneGraphNode current in Children)
            {
                current.MergeDuplicateChilds();
            }
	    }

	    public bool IsDuplicate(SceneGraphNode s)
	    {
	        // Only nodes without content can be duplicates. Children are not compared, since
	        // merging moves them over.
	        if(LOD == s.LOD &&
	            EmptyLOD == s.EmptyLOD &&
	            !HasContent() &&
	            !s.HasContent())
	        {	   
	            // check node transform 
	            if(Transform.Count == s.Transform.Count)
	            {

	                // check all transforms if they are all the same
	                for(int j = 0; j < Transform.Count; ++j)
	                {
	                    // Items are compared pairwise in order with Equals, so the same items in
	                    // another order do not match.
	                    if(!Transform[j].Equals(s.Transform[j]))
	                    {
	                        return false;
	                    }
	                }

	            }else{

	                // transforms are not the same
	                return false;

	            }

	            return true;
	        }
    		
	        return false;
	    }
    }
}
