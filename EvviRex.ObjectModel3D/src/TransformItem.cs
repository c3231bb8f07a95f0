/*
 * Defines items that yield a transformation for a given time, plus a list of such items whose
 * transformations are multiplied in order into one total. Optimize shrinks the list by folding
 * each run of adjacent non-animated items into a single product.
 */
using System.Collections.Generic;

namespace EvviRex
{
    public interface TransformItem
    {
        Transformation GetTransformation();
        Transformation GetTransformation(double time);
        double GetLength();
        bool IsAnimation();
    }

    public class TransformStack
    {
        public void Push(TransformItem t)
        {
            transformStack.Add(t);
        }

        public void PushFront(TransformItem t)
        {
            transformStack.Insert(0, t);
        }

        /// <summary>
        /// Removes the last item by index, so earlier items that compare equal are left in place.
        /// </summary>
        public void Pop()
        {
            transformStack.RemoveAt(transformStack.Count - 1);
        }

        public void Optimize()
        {
            for (int i = transformStack.Count - 1; i > 0; i--)
            {
                if (!transformStack[i].IsAnimation() && !transformStack[i - 1].IsAnimation())
                {
                    // Walks backwards so removals do not shift items still to be visited: [A, B,
                    // anim, C, D] becomes [A·B, anim, C·D]. The product is cast back to
                    // TransformItem.
                    transformStack[i - 1] = (TransformItem)transformStack[i - 1].GetTransformation().Multiply(transformStack[i].GetTransformation());
                    transformStack.RemoveAt(i);
                }
            }
        }

        public Transformation GetTotalTransformation()
        {
            return GetTotalTransformation(0);
        }

        public Transformation GetTotalTransformation(double time)
        {
            // Multiplies from the first pushed item to the last; an empty stack gives a freshly
            // constructed Transformation.
            Transformation t = new Transformation();
            for(int i=0; i < transformStack.Count;i++)
                t = t.Multiply(transformStack[i].GetTransformation(time));
            return t;
        }

        public double GetAnimationLength()
        {
            double maxLength=0;
            foreach (TransformItem item in transformStack)
            {
                if (item.GetLength() > maxLength) maxLength = item.GetLength();
            }
            return maxLength;
        }

        private List<TransformItem> transformStack = new List<TransformItem>();
    }
}
