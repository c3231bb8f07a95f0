/*
 * Exposes the optimizer and drawcall minimizer options in a property grid, grouped by their
 * Category attributes, on top of one settings object. Each getter reads the stored value. Each
 * setter stores the new value and calls Save at once, so every edit in the grid is saved on its
 * own and no separate save step is needed.
 */
using System.ComponentModel;

namespace EvviRex.ObjectModel3D
{
    public class ObjectModel3DSetting
    {
        /// <summary>
        /// The single settings object owned by this wrapper; every property reads and writes
        /// through it.
        /// </summary>
        private ObjectModel3DSettings m_settings;

        /// <summary>
        /// A new wrapper starts from whatever the settings object holds when it is constructed.
        /// </summary>
        public ObjectModel3DSetting()
        {
            m_settings = new ObjectModel3DSettings();
        }

	    [Category("Optimize"),
	    Browsable(true),
        Description("Collapse modelparts with the same parameters during optimization")]
	    public bool CollapseModelParts
	    {
	        get { return m_settings.CollapseModelParts; }
	        set
	        {
	            m_settings.CollapseModelParts = value;
	            // Saving inside the setter keeps a grid edit even if the caller never saves; every
	            // setter below repeats this pattern.
	            m_settings.Save();
	        }
	    }
    	
	    [Category("Optimize"),
	    Browsable(true),
        Description("Collapse attached objects during optimization")]
	    public bool CollapseAttachedObjects
	    {
	        get {return m_settings.CollapseAttachedObjects;}
	        set
	        {
	            m_settings.CollapseAttachedObjects = value;
	            m_settings.Save();
	        }
	    }
    	
        [Category("Optimize"),
	    Browsable(true),
        Description("Collapse sequencing nodes during optimization")]
	    public bool CollapseNodes
	    {
	        get {return m_settings.CollapseNodes;}
	        set
	        {
	            m_settings.CollapseNodes = value;
	            m_settings.Save();
	        }
	    }

        [Category("Optimize"),
	    Browsable(true),
        Description("Merge duplicate children nodes during optimization")]
	    public bool MergeDuplicateChildren
	    {
	        get {return m_settings.MergeDuplicateChildren;}
	        set
	        {
	            m_settings.MergeDuplicateChildren = value;
	            m_settings.Save();
	        }
	    }

        [Category("Optimize"),
	    Browsable(true),
        Description("Remove empty nodes during optimization")]
	    public bool RemoveEmptyNodes
	    {
	        get {return m_settings.RemoveEmptyNodes;}
	        set
	        {
	            m_settings.RemoveEmptyNodes = value;
	            m_settings.Save();
	        }
	    }

        /// <summary>
        /// The value is handed on unchanged, with no range check here, so a zero or negative limit
        /// reaches the settings as it is.
        /// </summary>
        [Category("Optimize"),
	    Browsable(true),
        Description("Area below which a triangle is considered small and removed while optimizing")]
	    public double SmallTriangleLimit
	    {
	        get {return m_settings.SmallTriangleLimit;}
	        set
	        {
	            m_settings.SmallTriangleLimit = value;
	            m_settings.Save();
	        }
	    }

        [Category("Drawcall Minimizer"),
        Browsable(true),
        Description("Texture sized used by the drawcall minimizer to create new combined texutres")]
        public EvviRex.TextureObject.TextureSizes DrawcallMinimizerTextureSize
        {
            get { return m_settings.DrawcallMinimizerTextureSize; }
            set
            {
                m_settings.DrawcallMinimizerTextureSize = value;
                m_settings.Save();
            }
        }
    }
}
