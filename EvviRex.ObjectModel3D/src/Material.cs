/*
 * Holds the render settings of one 3D material and exposes them, through component-model
 * attributes, to a Windows Forms property grid. Four Color objects are stored by their own colour
 * type through SetColor. One main Texture object carries the diffuse file name plus sub-textures
 * by slot, so a diffuse texture must exist before any sub-texture string property can be set.
 * Preset methods rewrite the blend and alpha-test fields together, and HasTransparency reads the
 * blend pair back. Equality and Clone list every field by hand, while DetailedCompare finds the
 * grid properties by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms.Design;
using System.Drawing.Design;

namespace EvviRex.ObjectModel3D
{
	/// <summary>
	/// THis is a collection of parameters that define how the material is rendered in the scene
	/// </summary>
	public class Material
	{
		#region Member Variables
		private bool m_allow_emissive_bloom;
		/// <summary>
		/// Only this field and m_is_specular start as true; every other flag in the class starts
		/// false.
		/// </summary>
		private bool m_allow_specular_bloom = true;
		/// <summary>
		/// Together with the source One, destination Zero and z-alpha defaults below, these are
		/// exactly the values SetDefaultOpaque writes, so a freshly built material reports no
		/// transparency.
		/// </summary>
		private EAlphaTest m_alpha_test_function = EAlphaTest.Never;
		/// <summary>
		/// The presets store whole numbers from 0 to 255 here, such as 134 or the caller's level,
		/// even though the field is a double.
		/// </summary>
		private double m_alpha_test_threshold;
		/// <summary>
		/// Set from float literals; values like 1.0 and 64.0 are exact as doubles, so equality
		/// checks on the defaults behave as expected.
		/// </summary>
		private double m_alpha_final_multiply = 1.0f;
		/// <summary>
		/// Each colour field starts as its own new Color object. SetColor later swaps the reference
		/// outright, while the System.Drawing.Color properties below change the held object in
		/// place.
		/// </summary>
		private Color m_ambient_color = new Color();
		private double m_ambient_light_scale = 1.0f;
		private bool m_apply_precipitation_offset;
		private bool m_assume_vertical_normal;
		private bool m_blend_constant = false;
		private double m_bump_map_scale = 1.0f;
		private EBlend m_destination_blend = EBlend.Zero;
		private double m_detail_map_scale = 1.0f;
		private Color m_diffuse_color = new Color();
		private bool m_double_sided;
		private Color m_emissive_color = new Color();
		/// <summary>
		/// Defaults to AdditiveNightOnly (value 2), not to Additive, which is the enum's zero
		/// value.
		/// </summary>
		private EEmissiveMode m_emissive_mode = EEmissiveMode.AdditiveNightOnly;
		private bool m_force_texture_clamp;
		private bool m_force_texture_wrap;
		/// <summary>
		/// Never exposed directly; the grid sees it only inverted, through NoBaseMaterialSpecular.
		/// </summary>
		private bool m_is_specular = true;
		private bool m_no_shadow;
		private bool m_no_z_write;
		private bool m_precipitation;
		private double m_precipitation_offset;
		private bool m_prelit_vertices;
		private double m_reflection_scale = 1.0f;
		private bool m_set_final_alpha_render;
		private bool m_skinned_mesh;
		private EBlend m_source_blend = EBlend.One;
		/// <summary>
		/// 0.9 is a double literal, unlike the float literals on nearby lines.
		/// </summary>
		private double m_specular_bloom_floor = 0.9;
		private Color m_specular_color = new Color();
		private double m_specular_power = 64.0f;
		/// <summary>
		/// Null means untextured. The diffuse file name and all sub-texture names live inside this
		/// one object, so setting it to null empties every texture-name property and GetTextures at
		/// once.
		/// </summary>
		private Texture m_texture;
		private bool m_use_global_environment_map;
		private bool m_volume_shadow;
		private bool m_z_test_alpha;
		private bool m_z_write_alpha;

		/// <summary>
		/// The fields below are compared in == and copied in Clone like those above; keep all three
		/// lists in step.
		/// </summary>
		private bool m_blend_diffuse_by_diffuse_alpha = false;
		private bool m_blend_diffuse_by_inverse_specular_alpha = false;
		private bool m_blend_environment_by_inverse_diffuse_alpha = false;
		private bool m_blend_environment_by_specular_alpha = false;
		private bool m_bloom_material_by_copying = false;
		private bool m_bloom_material_modulating_by_alpha = false;
		private bool m_fresnel_diffuse = false;
		private bool m_fresnel_reflection = false;
		private bool m_fresnel_specular = false;
		private double m_zbias;
		private bool m_no_specular_bloom;
		private double m_specular_map_power_scale = 32.0;
		#endregion
		#region Constructors
		/// <summary>
		/// Leaves every field at its declared default: no texture, four fresh colour objects and
		/// the opaque blend and alpha-test settings.
		/// </summary>
		public Material()
		{
		}

		/// <summary>
		/// A plain material of one diffuse colour.
		/// </summary>
		public Material(double r, double g, double b, double a = 1)
		{
			// Only the diffuse colour is replaced; ambient, specular and emissive keep their fresh
			// default objects. When a is left out it is 1.
			SetColor(new Color(r, g, b, a, Color.colorType.Diffuse));
		}

		/// <summary>
		/// The caller's Color objects are kept by reference, not copied, so one Color passed to two
		/// materials is shared by both and a change through either shows in the other. A null
		/// colour throws when SetColor reads its type.
		/// </summary>
		public Material(Color c1, Color c2)
		{
			// Colours are routed by their type, not by argument position.
			SetColor(c1);
			SetColor(c2);
		}

		/// <summary>
		/// Nothing checks that the four arguments cover all four colour types; a type that is
		/// missing keeps its default object.
		/// </summary>
		public Material(Color c1, Color c2, Color c3, Color c4)
		{
			SetColor(c1);
			SetColor(c2);
			SetColor(c3);
			SetColor(c4);
		}

		/// <summary>
		/// The texture name is handed to Texture exactly as given, without the Path.GetFileName
		/// trimming that the DiffuseTexture setter applies, so a folder in the argument stays in
		/// the stored name.
		/// </summary>
		public Material(string tex, Color c1, Color c2)
		{
			SetColor(c1);
			SetColor(c2);
			Texture = new Texture(tex);
		}

		/// <summary>
		/// The Texture is kept by reference, not cloned, so two materials built from one Texture
		/// object share it; only Clone gives a material its own copy.
		/// </summary>
		public Material(Texture tex, Color c1, Color c2, Color c3, Color c4)
		{
			SetColor(c1);
			SetColor(c2);
			SetColor(c3);
			SetColor(c4);
			Texture = tex;
		}

		/// <summary>
		/// The night texture becomes the emissive sub-texture of the diffuse texture, so the
		/// diffuse one must exist first.
		/// </summary>
		public Material(string tex, string nighttex, Color c1, Color c2, Color c3, Color c4)
		{
			// Colours are routed first, then the texture is built. Neither the diffuse nor the
			// night name is trimmed to its file name here, unlike in the grid setters.
			SetColor(c1);
			SetColor(c2);
			SetColor(c3);
			SetColor(c4);
			Texture = new Texture(tex);
			// Texture here is the property, which holds the Texture just created.
			Texture.AddSubTexture(nighttex, Texture.TextureType.Emissive);
		}
		#endregion
		#region Enums
		/// <summary>
		/// Values start at 1, so default(EAlphaTest) is 0 and matches no member; fields are given
		/// explicit starting values for that reason.
		/// </summary>
		public enum EAlphaTest
		{
			Never = 1,
			Less = 2,
			Equal = 3,
			LessEqual = 4,
			Greater = 5,
			NotEqual = 6,
			GreaterEqual = 7,
			Always = 8,
		};

		/// <summary>
		/// Starts at 1 and counts up by one, so Zero is 1 and InvDestColor is 10.
		/// </summary>
		public enum EBlend
		{
			Zero = 1,
			One,
			SrcColor,
			InvSrcColor,
			SrcAlpha,
			InvSrcAlpha,
			DestAlpha,
			InvDestAlpha,
			DestColor,
			InvDestColor
		};

		/// <summary>
		/// Starts at 0, unlike the other enums here, so the default value is Additive.
		/// </summary>
		public enum EEmissiveMode
		{
			Additive = 0,
			AdditiveUserControlled = 1,
			AdditiveNightOnly = 2,
			AdditiveNightOnlyUserControlled = 3,
			BlendEmissive = 4,
			BlendEmissiveUserControlled = 5,
			MultiplyBlend = 6,
			MultiplyBlendUserControlled = 7,
		};
		#endregion
		#region Public Properties

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("Allow bloom on this material. This will allow specular bloom is no other options are selected."),
		DisplayName("Allow Bloom"), Browsable(true)]
		public bool AllowSpecularBloom
		{
			get { return m_allow_specular_bloom; }
			set { m_allow_specular_bloom = value; }
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("This allows the night texture to bloom instead of using the diffuse texture values. This will only work in conjuction with Bloom material by copying or with Bloom material by modulating alpha."),
		DisplayName("Allow Emissive Bloom"), Browsable(true)]
		public bool AllowEmissiveBloom
		{
			get { return m_allow_emissive_bloom; }
			set { m_allow_emissive_bloom = value; }
		}

		[CategoryAttribute("Alpha Test"),
		DescriptionAttribute("This determines the comparison against the Alpha Test Level."),
		DisplayName("Alpha Test Function"), Browsable(true)]
		public EAlphaTest AlphaTestFunction
		{
			get { return m_alpha_test_function; }
			set { m_alpha_test_function = value; }
		}

		[CategoryAttribute("Alpha Test"),
		DescriptionAttribute("If Z-test alpha is enabled, this will determine the alpha value threshold at which it renders in front of or behind another object in the scene."),
		DisplayName("Alpha Test Level"), Browsable(true)]
		public double AlphaTestThreshold
		{
			get { return m_alpha_test_threshold; }
			set { m_alpha_test_threshold = value; }
		}

		[CategoryAttribute("Final Alpha Blend"),
		DescriptionAttribute("The value that the final alpha is set at render time. A value of 0 is pure transparent. A value of 255 is pure opaque."),
		DisplayName("Final Alpha Multiply"), Browsable(true)]
		public double AlphaFinalMultiply
		{
			get { return m_alpha_final_multiply; }
			set { m_alpha_final_multiply = value; }
		}

		[CategoryAttribute("Colors"),
		DescriptionAttribute("Ambient color of the material"),
		DisplayName("Ambient color"), Browsable(true)]
		public System.Drawing.Color AmbientColor
		{
			// Ambient, emissive and specular colours ignore alpha: the getter always reports 255
			// and the setter keeps whatever alpha is stored.
			get { return System.Drawing.Color.FromArgb(255, m_ambient_color.R, m_ambient_color.G, m_ambient_color.B); }
			// Writes into the Color object the field already holds rather than making a new one,
			// so a Color shared through SetColor or a constructor changes for every holder of it.
			set { 
				m_ambient_color.R = value.R; 
				m_ambient_color.G = value.G; 
				m_ambient_color.B = value.B;
			}
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("This is the brightness of the ambient light on this material. A value of 1.0 will mean the ambient light affects this material as it affects everything else in the world. The lower the value, the darker the ambient light appears to be on this material."),
		DisplayName("Ambient Light Scale"), Browsable(true)]
		public double AmbientLightScale
		{
			get { return m_ambient_light_scale; }
			set { m_ambient_light_scale = value; }
		}

		[CategoryAttribute("Precipitation"),
		DescriptionAttribute("Apply an offset to the precipitation effect. This will delay the precipitation effect and offset it over time, so it doesn't appear as soon as it starts to rain."),
		DisplayName("Apply offset to start"), Browsable(true)]
		public bool ApplyPrecipitationOffset
		{
			get { return m_apply_precipitation_offset; }
			set { m_apply_precipitation_offset = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This assumes that the object has a vertical normal, which basically means that it is flat shaded. This is used for objects like cross trees or objects that are flat on the ground."),
		DisplayName("Assume vertical normal"), Browsable(true)]
		public bool AssumeVerticalNormal
		{
			get { return m_assume_vertical_normal; }
			set { m_assume_vertical_normal = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute(""),
		DisplayName("Blend Constant"), Browsable(true)]
		public bool BlendConstant
		{
			get { return m_blend_constant; }
			set { m_blend_constant = value; }
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("Blend the diffuse texture by the diffuse texture alpha channel. This is used in conjuction with Blend environment by inverse of diffuse alpha to create chrome or mirror effects."),
		DisplayName("Blend diffuse by diffuse alpha"), Browsable(true)]
		public bool BlendDiffuseByDiffuseAlpha
		{
			get { return m_blend_diffuse_by_diffuse_alpha; }
			set { m_blend_diffuse_by_diffuse_alpha = value; }
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("Blend the diffuse texture by the inverse of the specular texture alpha channel. Used in conjuction with Blend environment by specular map alpha to create chrome or mirror effects."),
		DisplayName("Blend diffuse by inverse specular alpha"), Browsable(true)]
		public bool BlendDiffuseByInverseSpecularAlpha
		{
			get { return m_blend_diffuse_by_inverse_specular_alpha; }
			set { m_blend_diffuse_by_inverse_specular_alpha = value; }
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("This will blend the reflection texture or environment map by the inverse of the diffuse alpha."),
		DisplayName("Blend environment by inverse diffuse alpha"), Browsable(true)]
		public bool BlendEnvironmentByInverseDiffuseAlpha
		{
			get { return m_blend_environment_by_inverse_diffuse_alpha; }
			set { m_blend_environment_by_inverse_diffuse_alpha = value; }
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("Blend the reflection texture or environment map by the specular texture alpha channel."),
		DisplayName("Blend environment by specular alpha"), Browsable(true)]
		public bool BlendEnvironmentBySpecularAlpha
		{
			get { return m_blend_environment_by_specular_alpha; }
			set { m_blend_environment_by_specular_alpha = value; }
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("This will bloom the material by copying the material into the bloom buffer. If allow emissive bloom is checked, then it will copy the night texture into the bloom buffer."),
		DisplayName("Bloom material by copying"), Browsable(true)]
		public bool BloomMaterialByCopying
		{
			get { return m_bloom_material_by_copying; }
			set { m_bloom_material_by_copying = value; }
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("This will bloom the material by copying the alpha value from the diffuse texture into the bloom buffer. The brighter the value, the larger the bloom effect. If Allow emissive bloom is checked, it will use the night texture's alpha channel."),
		DisplayName("Bloom material modulating by copying"), Browsable(true)]
		public bool BloomMaterialModulatingByAlpha
		{
			get { return m_bloom_material_modulating_by_alpha; }
			set { m_bloom_material_modulating_by_alpha = value; }
		}

		[CategoryAttribute("Other texture info"),
		DescriptionAttribute("The bump scale is the number of times the bump or normal texture is tiled over the IVs of the object. It behaves just like the detail scale."),
		DisplayName("Bump scale"), Browsable(true)]
		public double BumpMapScale
		{
			get { return m_bump_map_scale; }
			set { m_bump_map_scale = value; }
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Bump texture of the material"),
		DisplayName("Bump texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string BumpTexture
		{
			get {
				// Every sub-texture getter returns String.Empty when there is no texture or no
				// such slot, so the grid never shows null.
				if(Texture != null && Texture.HasSubTexture(Texture.TextureType.Bump))
				{
					return Texture.GetSubTexture(Texture.TextureType.Bump);
				}
				return String.Empty; 
			}
			set
			{
				// Only the file name is kept; the folder picked in the file dialog is dropped.
				value = Path.GetFileName(value);
				// Sub-textures hang off the diffuse texture, so setting one before a diffuse
				// texture exists throws.
				if(Texture != null)
				{
					// Clearing the cell in the grid sends an empty string, which Path.GetFileName
					// keeps empty, into AddSubTexture like any other name.
					Texture.AddSubTexture(value, Texture.TextureType.Bump);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		[CategoryAttribute("Framebuffer Blend"),
		DescriptionAttribute("The destination color (what is behind the material in the scene) gets blended by this value."),
		DisplayName("Destination Blend"), Browsable(true)]
		public EBlend DestinationBlend
		{
			get { return m_destination_blend; }
			set { m_destination_blend = value; }
		}

		[CategoryAttribute("Other texture info"),
		DescriptionAttribute("Detail scale is the number of times the detail texture is tiled on the UVs of the object. A scale of 64 means the detail texture is tiled 64 times over the UVs."),
		DisplayName("Detail Scale"), Browsable(true)]
		public double DetailMapScale
		{
			get { return m_detail_map_scale; }
			set { m_detail_map_scale = value; }
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Detail texture of the material"),
		DisplayName("Detail texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DetailTexture
		{
			get
			{
				if(Texture != null && Texture.HasSubTexture(Texture.TextureType.Detail))
				{
					return Texture.GetSubTexture(Texture.TextureType.Detail);
				}
				return String.Empty;
			}
			set
			{
				value = Path.GetFileName(value);
				if(Texture != null)
				{
					Texture.AddSubTexture(value, Texture.TextureType.Detail);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		[CategoryAttribute("Colors"),
		DescriptionAttribute("Diffuse color of the material"),
		DisplayName("Diffuse color"), Browsable(true)]
		public System.Drawing.Color DiffuseColor
		{
			// Diffuse is the only colour that keeps its alpha through the property grid.
			get { return System.Drawing.Color.FromArgb(m_diffuse_color.A, m_diffuse_color.R, m_diffuse_color.G, m_diffuse_color.B); }
			// All four channels, alpha included, are written into the held Color in place, with
			// the same sharing effect as the ambient setter.
			set { 
				m_diffuse_color.R = value.R; 
				m_diffuse_color.G = value.G; 
				m_diffuse_color.B = value.B;
				m_diffuse_color.A = value.A;
			}
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Diffuse texture of the material"),
		DisplayName("Diffuse texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DiffuseTexture
		{
			get 
			{
				if (Texture != null)
				{
					// Returns the main texture's name as stored, which may still hold a folder if
					// it came from a constructor instead of this setter.
					return Texture.FileName;
				}
				else
					return String.Empty; 
			}
			set
			{
				// The folder is dropped here too; with no texture yet, this creates one, which
				// later lets the sub-texture setters work.
				value = Path.GetFileName(value);
				// For example, C:\maps\wall.dds reaches this point as wall.dds. Renaming keeps the
				// existing Texture object, and with it whatever sub-textures it holds.
				if (Texture != null)
				{
					Texture.FileName = value;
				}
				else
					Texture = new Texture(value);
				
			}
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Fresnel texture of the material"),
		DisplayName("Fresnel texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string FresnelTexture
		{
			get
			{
				if (Texture != null && Texture.HasSubTexture(Texture.TextureType.Fresnel))
				{
					return Texture.GetSubTexture(Texture.TextureType.Fresnel);
				}
				return String.Empty;
			}
			set
			{
				value = Path.GetFileName(value);
				if (Texture != null)
				{
					Texture.AddSubTexture(value, Texture.TextureType.Fresnel);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		/// <summary>
		/// Category zz_ignore and the lack of a setter both keep this property out of
		/// DetailedCompare.
		/// </summary>
		[CategoryAttribute("zz_ignore")]
		public string DisplayName
		{
			// ToString("X") writes upper-case hex with no leading zeros, so a packed colour value
			// of 255 would give the name colorFF.
			get
			{
				// A texture named wall.dds gives wall; both the extension and any folder in the
				// stored name are dropped.
				if(Texture != null)
					return Path.GetFileNameWithoutExtension(Texture.FileName);
				// Untextured materials are named by their packed diffuse colour in hex, so two
				// with the same diffuse colour get the same name.
				return "color" + m_diffuse_color.PackedColor().ToString("X");
			}
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This will cause the material to be visible from both sides regardless of the normal. This is useful for flat transparent objects like railings and wires. Be careful of using this on objects that already have two-sided geometry."),
		DisplayName("Double sided"), Browsable(true)]
		public bool DoubleSided
		{
			get { return m_double_sided; }
			set { m_double_sided = value; }
		}

		[CategoryAttribute("Colors"),
		DescriptionAttribute("Emissive color of the material"),
		DisplayName("Emissive color"), Browsable(true)]
		public System.Drawing.Color EmissiveColor
		{
			get { return System.Drawing.Color.FromArgb(255, m_emissive_color.R, m_emissive_color.G, m_emissive_color.B); }
			set {
				m_emissive_color.R = value.R; 
				m_emissive_color.G = value.G; 
				m_emissive_color.B = value.B;
			}
		}

		[CategoryAttribute("Emissive Properties"),
		DescriptionAttribute("This determines how the night texture is rendered. Blend is the standard method (FS2004), additive is added onto the day texture (neon signs, etc.)."),
		DisplayName("Emissive Mode"), Browsable(true)]
		public EEmissiveMode EmissiveMode
		{
			get { return m_emissive_mode; }
			set { m_emissive_mode = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This forces the texture to clamp if the UVs are above 1.0 or below 0.0. This means hte edge pixel color will be stretched as opposed to tiling the texture."),
		DisplayName("Force Texture Address Clamp"), Browsable(true)]
		public bool ForceTextureClamp
		{
			// Independent of ForceTextureWrap; nothing in this class stops both flags from being
			// true at once.
			get { return m_force_texture_clamp; }
			set { m_force_texture_clamp = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This forces the texture to tile if the UVs are above 1.0 or below 0.0. This is also the default texture address method."),
		DisplayName("Force Texture Address Wrap"), Browsable(true)]
		public bool ForceTextureWrap
		{
			get { return m_force_texture_wrap; }
			set { m_force_texture_wrap = value; }
		}

		[CategoryAttribute("Fresnal Ramp"),
		DescriptionAttribute("Fresnel affects the diffuse texture. Based on angle of view, the color of the fresnal ramp will affect the diffuse texture. Black in the fresnal ramp makes the diffuse texture black. Red will tint it red."),
		DisplayName("Diffuse"), Browsable(true)]
		public bool FresnelDiffuse
		{
			get { return m_fresnel_diffuse; }
			set { m_fresnel_diffuse = value; }
		}

		[CategoryAttribute("Fresnal Ramp"),
		DescriptionAttribute("Fresnel affects reflection texture."),
		DisplayName("Reflection"), Browsable(true)]
		public bool FresnelReflection
		{
			get { return m_fresnel_reflection; }
			set { m_fresnel_reflection = value; }
		}

		[CategoryAttribute("Fresnal Ramp"),
		DescriptionAttribute("Fresnel affects specular texture."),
		DisplayName("Specular"), Browsable(true)]
		public bool FresnelSpecular
		{
			get { return m_fresnel_specular; }
			set { m_fresnel_specular = value; }
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("Keep the specular highlight of this material out of the bloom."),
		DisplayName("No specular bloom"), Browsable(true)]
		public bool NoSpecularBloom
		{
			// Kept in its own field apart from AllowSpecularBloom; both may be true together and
			// the class does not reconcile them.
			get { return m_no_specular_bloom; }
			set { m_no_specular_bloom = value; }
		}

		[CategoryAttribute("Other texture info"),
		DescriptionAttribute("Scale applied to the specular power taken from the specular map."),
		DisplayName("Specular map power scale"), Browsable(true)]
		public double SpecularMapPowerScale
		{
			get { return m_specular_map_power_scale; }
			set { m_specular_map_power_scale = value; }
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Reflection texture of the material"),
		DisplayName("Reflection texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string ReflectionTexture
		{
			get
			{
				if (Texture != null && Texture.HasSubTexture(Texture.TextureType.Reflection))
				{
					return Texture.GetSubTexture(Texture.TextureType.Reflection);
				}
				return String.Empty;
			}
			set
			{
				value = Path.GetFileName(value);
				if (Texture != null)
				{
					Texture.AddSubTexture(value, Texture.TextureType.Reflection);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This turns off any base material specular on this object. Objects with this set will appear completely flat with no specular highlight."),
		DisplayName("No base material specular"), Browsable(true)]
		public bool NoBaseMaterialSpecular
		{
			// Stored as the positive flag, so the default of true means base specular is on and
			// this property reads false.
			get { return !m_is_specular; }
			set { m_is_specular = !value; }
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Night map texture of the material"),
		DisplayName("Nightmap texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string NightmapTexture
		{
			get
			{
				if(Texture != null && Texture.HasSubTexture(Texture.TextureType.Emissive))
				{
					return Texture.GetSubTexture(Texture.TextureType.Emissive);
				}
				return String.Empty;
			}
			set
			{
				value = Path.GetFileName(value);
				if(Texture != null)
				{
					Texture.AddSubTexture(value, Texture.TextureType.Emissive);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This will completely turn off the shadow for this material. Note, if there is no volume shadow and this is not checked, then the shadow will be FS2004 type ground shadow."),
		DisplayName("No shadow"), Browsable(true)]
		public bool NoShadow
		{
			get { return m_no_shadow; }
			set { m_no_shadow = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This disables the z-writing of this material. It will not be sorted against other objects in the scene."),
		DisplayName("No Z Write"), Browsable(true)]
		public bool NoZWrite
		{
			get { return m_no_z_write; }
			set { m_no_z_write = value; }
		}

		[CategoryAttribute("Precipitation"),
		DescriptionAttribute("This will cause the reflection and specular values of the material to show up only when there is precipitation. This is how the runways and taxiways were created in Flight Simulator X."),
		DisplayName("Take into account"), Browsable(true)]
		public bool Precipitation
		{
			get { return m_precipitation; }
			set { m_precipitation = value; }
		}

		[CategoryAttribute("Precipitation"),
		DescriptionAttribute("This is the offset amount to be applied to the precipitation effect. This is only effective when the Apply offset to start is checked."),
		DisplayName("Offset"), Browsable(true)]
		public double PrecipitationOffset
		{
			get { return m_precipitation_offset; }
			set { m_precipitation_offset = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This assumes that vertices have been pre-lit. This is mostly used for materials generated in code as prelighting vertices in Max or GMax is not supported."),
		DisplayName("Prelit vertices"), Browsable(true)]
		public bool PrelitVertices
		{
			get { return m_prelit_vertices; }
			set { m_prelit_vertices = value; }
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("This is a multiplier that effects the strength of the environment map. The higher the number, the brighter the environment map."),
		DisplayName("Reflection Scale"), Browsable(true)]
		public double ReflectionScale
		{
			get { return m_reflection_scale; }
			set { m_reflection_scale = value; }
		}

		[CategoryAttribute("Final Alpha Blend"),
		DescriptionAttribute("This enables the entire aplha of the whole material to be set at render time. Use this to make an entire material semi-transparent."),
		DisplayName("Set final alpha value at render time"), Browsable(true)]
		public bool SetFinalAlphaRender
		{
			get { return m_set_final_alpha_render; }
			set { m_set_final_alpha_render = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This enables skin and bones animation. This must be checked in order to get skinned animation on an object. This supports Max bones as well as Character Studio. There can only be 22 bones per object. However, the model can be divided into multiple objects to support more bones."),
		DisplayName("Skinned mesh"), Browsable(true)]
		public bool SkinnedMesh
		{
			get { return m_skinned_mesh; }
			set { m_skinned_mesh = value; }
		}

		[CategoryAttribute("Framebuffer Blend"),
		DescriptionAttribute("The source color (or this material) will be blended by this value."),
		DisplayName("Source Blend"), Browsable(true)]
		public EBlend SourceBlend
		{
			get { return m_source_blend; }
			set { m_source_blend = value; }
		}

		[CategoryAttribute("Bloom"),
		DescriptionAttribute("This is the value above which the specular component will bloom. A value of 1.0 is pure white, which results in almost no specular bloom. A value of 0.5 will result in bloom of any specular above a mid-grey."),
		DisplayName("Specular Bloom Floor"), Browsable(true)]
		public double SpecularBloomFloor
		{
			get { return m_specular_bloom_floor; }
			set { m_specular_bloom_floor = value; }
		}

		[CategoryAttribute("Colors"),
		DescriptionAttribute("Specular color of the material"),
		DisplayName("Specular color"), Browsable(true)]
		public System.Drawing.Color SpecularColor
		{
			get { return System.Drawing.Color.FromArgb(255, m_specular_color.R, m_specular_color.G, m_specular_color.B); }
			set {
				m_specular_color.R = value.R; 
				m_specular_color.G = value.G; 
				m_specular_color.B = value.B;
			}
		}

		[CategoryAttribute("Specular Highlights"),
		DescriptionAttribute("The specular level determines the specular power term (or glossines) of the material when no specular map is present. The higher the number, the smaller the specular hotspot."),
		DisplayName("Specular Level"), Browsable(true)]
		public double SpecularPower
		{
			get { return m_specular_power; }
			set { m_specular_power = value; }
		}

		[CategoryAttribute("Textures"),
		DescriptionAttribute("Specular texture of the material"),
		DisplayName("Specular texture"), Browsable(true)]
		[EditorAttribute(typeof(System.Windows.Forms.Design.FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string SpecularTexture
		{
			get
			{
				if(Texture != null && Texture.HasSubTexture(Texture.TextureType.Specular))
				{
					return Texture.GetSubTexture(Texture.TextureType.Specular);
				}
				return String.Empty;
			}
			set
			{
				value = Path.GetFileName(value);
				if(Texture != null)
				{
					Texture.AddSubTexture(value, Texture.TextureType.Specular);
				}
				else
					throw new Exception("need to set diffuse texture first");
			}
		}

		/// <summary>
		/// Standard alpha blending: source times alpha plus destination times one minus alpha.
		/// Pixels pass the alpha test only above 134 out of 255.
		/// </summary>
		public void SetDefaultTransparent()
		{
			// Writes the fields directly and turns both z-alpha flags on; SetDefaultOpaque turns
			// them off again.
			m_source_blend = EBlend.SrcAlpha;
			m_destination_blend = EBlend.InvSrcAlpha;
			m_alpha_test_function = EAlphaTest.Greater;
			m_alpha_test_threshold = 134;
			m_z_test_alpha = true;
			m_z_write_alpha = true;
		}

		/// <summary>
		/// Like SetDefaultTransparent, but every pixel with an alpha of at least alphaTestLevel
		/// (0 to 255) passes the alpha test, so the least opaque pixels of a texture still show.
		/// </summary>
		public void SetDefaultTransparent(int alphaTestLevel)
		{
			SetDefaultTransparent();
			// The base preset runs first so its blend pair and z flags are kept; only the test
			// function and threshold change. Example: level 128 passes pixels with alpha 128 to
			// 255, and level 0 passes every pixel. The int is stored in the double field with no
			// range check.
			m_alpha_test_function = EAlphaTest.GreaterEqual;
			m_alpha_test_threshold = alphaTestLevel;
		}

		/// <summary>
		/// Blend factors match SetDefaultTransparent, so a low alpha is mostly see-through.
		/// Alpha is stored as given, with no range check.
		/// </summary>
		public void SetColourTransparent(double alpha)
		{
			// Goes through the properties, while the default setters write fields directly; both
			// reach the same fields.
			SourceBlend = Material.EBlend.SrcAlpha;
			DestinationBlend = Material.EBlend.InvSrcAlpha;
			// Leaves the alpha-test function, threshold and both z-alpha flags as they were,
			// unlike SetDefaultTransparent, so a material can use final-alpha fading without alpha
			// testing.
			SetFinalAlphaRender = true;
			AlphaFinalMultiply = alpha;
		}

		/// <summary>
		/// One and Zero together replace whatever is behind, which is what HasTransparency treats
		/// as opaque.
		/// </summary>
		public void SetDefaultOpaque()
		{
			// SetFinalAlphaRender and AlphaFinalMultiply are not touched, so after
			// SetColourTransparent this restores the blend pair and alpha test but the final-alpha
			// flag stays on with its multiplier.
			m_source_blend = EBlend.One;
			m_destination_blend = EBlend.Zero;
			m_alpha_test_function = EAlphaTest.Never;
			m_alpha_test_threshold = 0;
			m_z_test_alpha = false;
			m_z_write_alpha = false;
		}

		/// <summary>
		/// Only the exact pair One and Zero counts as opaque; any other pair, even one that gives
		/// an opaque result, reports transparency. Alpha test and final alpha are not looked at.
		/// </summary>
		public bool HasTransparency()
		{
			// After SetColourTransparent or either SetDefaultTransparent this returns true; after
			// SetDefaultOpaque or a fresh constructor it returns false.
			if(SourceBlend == EBlend.One && DestinationBlend == EBlend.Zero)
				return false;
			return true;
		}

		[CategoryAttribute("Special Functionality"),
		DescriptionAttribute("This enables the global reflection texture or environment map. If this is unchecked and a custom environment map is used (in the reflection texture slot), then that will be used for reflection."),
		DisplayName("Use gloabel environment map as reflection"), Browsable(true)]
		public bool UseGlobalEnvironmentMap
		{
			get { return m_use_global_environment_map; }
			set { m_use_global_environment_map = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This enables self-shadowing on this material. If the object is a scenery object, the object must be manifold to work properly. Aircraft do not necessarily need to be manifold."),
		DisplayName("Volume shadow"), Browsable(true)]
		public bool VolumeShadow
		{
			get { return m_volume_shadow; }
			set { m_volume_shadow = value; }
		}

		[CategoryAttribute("Alpha Test"),
		DescriptionAttribute("Enables Z testing of the alpha of this material."),
		DisplayName("Z-Test Alpha"), Browsable(true)]
		public bool ZTestAlpha
		{
			get { return m_z_test_alpha; }
			set { m_z_test_alpha = value; }
		}

		[CategoryAttribute("Enhanced Parameters"),
		DescriptionAttribute("This enables the z-writing of a material. If this material has alpha, it will get put into the z buffer and sorted against everything else in the scene."),
		DisplayName("Z-Write Alpha"), Browsable(true)]
		public bool ZWriteAlpha
		{
			get { return m_z_write_alpha; }
			set { m_z_write_alpha = value; }
		}

		[CategoryAttribute("Z-Bias"),
		DescriptionAttribute("Additional Z-bias for the material."),
		DisplayName("Z-Bias"), Browsable(true)]
		public double ZBias
		{
			get { return m_zbias; }
			set { m_zbias = value; }
		}
		
		#endregion

		/// <summary>
		/// Returns the stored Color object itself, so changes made through it show up in this
		/// material. Any colour type not listed gives null.
		/// </summary>
		public Color Find(Color.colorType ct)
		{
			switch (ct)
			{
				case Color.colorType.Diffuse:
					return m_diffuse_color;
				case Color.colorType.Ambient:
					return m_ambient_color;
				case Color.colorType.Specular:
					return m_specular_color;
				case Color.colorType.Emissive:
					return m_emissive_color;
			}
			return null;
		}

		/// <summary>
		/// A plain alias of Find, with the same shared reference and the same null for unlisted
		/// types.
		/// </summary>
		public Color GetColor(Color.colorType ct)
		{
			return Find(ct);
		}

		/// <summary>
		/// The main texture name followed by every sub-texture name; empty without a texture.
		/// </summary>
		public List<string> GetTextures()
		{
			List<string> textures = new List<string>();
			// Reads the field directly; it holds the same object as the Texture property.
			if (m_texture != null)
			{
				textures.Add(m_texture.FileName);
				// Enum.GetValues lists values in ascending order of their underlying numbers, so
				// sub-texture names follow that order after the main name.
				foreach (Texture.TextureType type in Enum.GetValues(typeof(Texture.TextureType)))
				{
					// Checking HasSubTexture first means GetSubTexture is only asked for filled
					// slots. Names are not de-duplicated, so a file used in two slots appears
					// twice.
					if (m_texture.HasSubTexture(type)) textures.Add(m_texture.GetSubTexture(type));
				}
			}
			return textures;
		}

		/// <summary>
		/// Every property the property grid shows in one of its categories whose value differs
		/// from that of the other material.
		/// </summary>
		public List<Varience> DetailedCompare(Material other)
		{
			List<Varience> list = new List<Varience>();
			// TypeDescriptor reflects the public properties with their attributes, so a new
			// property joins the comparison only if it has a setter and a category other than the
			// default.
			foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(this))
			{
				// Every property here is browsable, so that test alone excludes none; the default
				// category drops Texture, which has no category, and IsReadOnly drops DisplayName.
				// object.Equals compares the boxed values, so doubles and enums compare by value
				// and strings by content. Ambient, emissive and specular alpha never show up,
				// since those getters always report 255. Example: SpecularPower 64 here and 32 in
				// other gives one entry; two untextured materials read empty texture names on both
				// sides and skip them.
				if (prop.IsBrowsable && prop.Category != CategoryAttribute.Default.Category && !prop.IsReadOnly && !Equals(prop.GetValue(this), prop.GetValue(other)))
				{
					// Both values are read again instead of reused from the test. The name
					// recorded is the property name, such as SpecularPower, not the display name
					// shown in the grid.
					list.Add(new Varience(prop.Name, prop.GetValue(this), prop.GetValue(other)));
				}
			}
			return list;
		}

		/// <summary>
		/// Replacing or clearing the texture changes DiffuseTexture and so GetHashCode; a material
		/// used as a key in a hash-based collection must keep its texture and diffuse colour while
		/// stored.
		/// </summary>
		public Texture Texture
		{
			get { return m_texture; }
			set { m_texture = value; }
		}

		/// <summary>
		/// Uses only the diffuse texture name and diffuse colour, a subset of what == compares, so
		/// materials that are equal always hash the same while unequal ones may collide.
		/// </summary>
		public override int GetHashCode()
		{
			// DiffuseTexture returns String.Empty rather than null when there is no texture, so
			// this never throws on an untextured material.
			return DiffuseTexture.GetHashCode() + DiffuseColor.GetHashCode();
		}

		/// <summary>
		/// True as soon as a main Texture exists, even one whose name is empty; sub-textures cannot
		/// be added through this class without one.
		/// </summary>
		public bool HasTextures()
		{
			return Texture != null;
		}

		/// <summary>
		/// Each colour is placed by its own type, so constructor argument order does not matter; a
		/// second colour of the same type replaces the first, and a type not listed is ignored.
		/// </summary>
		public void SetColor(Color c)
		{
			// A null argument throws here when its type is read. The object itself is stored, with
			// no copy, which is why Clone copies colours explicitly.
			switch (c.type)
			{
				case Color.colorType.Diffuse:
					m_diffuse_color = c;
					break;
				case Color.colorType.Ambient:
					m_ambient_color = c;
					break;
				case Color.colorType.Specular:
					m_specular_color = c;
					break;
				case Color.colorType.Emissive:
					m_emissive_color = c;
					break;
			}
		}

		/// <summary>
		/// Defined through ==, so null handling and field coverage are exactly the same.
		/// </summary>
		public static bool operator !=(Material lhs, Material rhs)
		{
			return !(lhs == rhs);
		}

		/// <summary>
		/// Colours and the texture are compared with their own == operators, so how those types
		/// compare decides whether two materials with separate but matching colour or texture
		/// objects count as equal.
		/// </summary>
		public static bool operator ==(Material lhs, Material rhs)
		{
			// Null checks cast to object so they do not recurse into this operator. Two null
			// materials are equal; a null and a non-null one are not.
			if (((object)rhs) == null)
				return ((object)lhs == null);
			if (((object)lhs) == null)
				return false;
			// Every field takes part, so a new field must be added here, in Clone and in the field
			// list together or equal materials will differ after a copy. Doubles are compared
			// exactly, so 0.1 + 0.2 does not equal 0.3 here.
			if ( lhs.m_allow_specular_bloom == rhs.m_allow_specular_bloom &&
				 lhs.m_allow_emissive_bloom == rhs.m_allow_emissive_bloom &&
				 lhs.m_alpha_test_function == rhs.m_alpha_test_function &&
				 lhs.m_alpha_final_multiply == rhs.m_alpha_final_multiply && 
				 lhs.m_alpha_test_threshold == rhs.m_alpha_test_threshold &&
				 lhs.m_ambient_color == rhs.m_ambient_color &&
				 lhs.m_ambient_light_scale == rhs.m_ambient_light_scale &&
				 lhs.m_apply_precipitation_offset == rhs.m_apply_precipitation_offset &&
				 lhs.m_assume_vertical_normal == rhs.m_assume_vertical_normal &&
				 lhs.m_blend_constant == rhs.m_blend_constant &&
				 lhs.m_bump_map_scale == rhs.m_bump_map_scale &&
				 lhs.m_destination_blend == rhs.m_destination_blend &&
				 lhs.m_detail_map_scale == rhs.m_detail_map_scale &&
				 lhs.m_diffuse_color == rhs.m_diffuse_color &&
				 lhs.m_double_sided == rhs.m_double_sided &&
				 lhs.m_emissive_color == rhs.m_emissive_color &&
				 lhs.m_emissive_mode == rhs.m_emissive_mode &&
				 lhs.m_force_texture_clamp == rhs.m_force_texture_clamp &&
				 lhs.m_force_texture_wrap == rhs.m_force_texture_wrap &&
				 lhs.m_is_specular == rhs.m_is_specular &&
				 lhs.m_no_shadow == rhs.m_no_shadow &&
				 lhs.m_no_z_write == rhs.m_no_z_write &&
				 lhs.m_precipitation == rhs.m_precipitation &&
				 lhs.m_precipitation_offset == rhs.m_precipitation_offset &&
				 lhs.m_prelit_vertices == rhs.m_prelit_vertices &&
				 lhs.m_reflection_scale == rhs.m_reflection_scale &&
				 lhs.m_set_final_alpha_render == rhs.m_set_final_alpha_render &&
				 lhs.m_skinned_mesh == rhs.m_skinned_mesh &&
				 lhs.m_source_blend == rhs.m_source_blend &&
				 lhs.m_specular_bloom_floor == rhs.m_specular_bloom_floor &&
				 lhs.m_specular_color == rhs.m_specular_color &&
				 lhs.m_specular_power == rhs.m_specular_power &&
				 lhs.m_texture == rhs.m_texture &&
				 lhs.m_use_global_environment_map == rhs.m_use_global_environment_map &&
				 lhs.m_volume_shadow == rhs.m_volume_shadow &&
				 lhs.m_z_test_alpha == rhs.m_z_test_alpha &&
				 lhs.m_z_write_alpha == rhs.m_z_write_alpha &&
				 lhs.m_blend_diffuse_by_diffuse_alpha == rhs.m_blend_diffuse_by_diffuse_alpha &&
				 lhs.m_blend_diffuse_by_inverse_specular_alpha == rhs.m_blend_diffuse_by_inverse_specular_alpha &&
				 lhs.m_blend_environment_by_inverse_diffuse_alpha == rhs.m_blend_environment_by_inverse_diffuse_alpha &&
				 lhs.m_blend_environment_by_specular_alpha == rhs.m_blend_environment_by_specular_alpha &&
				 lhs.m_bloom_material_by_copying == rhs.m_bloom_material_by_copying &&
				 lhs.m_bloom_material_modulating_by_alpha == rhs.m_bloom_material_modulating_by_alpha &&
				 lhs.m_fresnel_diffuse == rhs.m_fresnel_diffuse &&
				 lhs.m_fresnel_reflection == rhs.m_fresnel_reflection &&
				 lhs.m_fresnel_specular == rhs.m_fresnel_specular &&
				 lhs.m_zbias == rhs.m_zbias &&
				 lhs.m_no_specular_bloom == rhs.m_no_specular_bloom &&
				 lhs.m_specular_map_power_scale == rhs.m_specular_map_power_scale)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Anything that is not a Material, including null, is unequal. Otherwise it defers to ==
		/// so both ways of comparing agree.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is Material)) return false;
			return this == (Material)obj;
		}

		/// <summary>
		/// The colour fields are never null here: they start as new objects, the property setters
		/// only change them in place, and SetColor throws before it could store a null.
		/// </summary>
		private static Color CopyColor(Color c)
		{
			return new Color(c.r, c.g, c.b, c.a, c.type);
		}

		/// <summary>
		/// The only member that breaks the sharing of Color and Texture objects set up by SetColor,
		/// the constructors and the Texture setter.
		/// </summary>
		public Material Clone()
		{
			// Starts from the field defaults, then overwrites every field, so the defaults here
			// have no effect on the result.
			Material retstate = new Material();

			retstate.m_allow_specular_bloom = m_allow_specular_bloom;
			retstate.m_allow_emissive_bloom = m_allow_emissive_bloom;
			retstate.m_alpha_test_function = m_alpha_test_function;
			retstate.m_alpha_final_multiply = m_alpha_final_multiply;
			retstate.m_alpha_test_threshold = m_alpha_test_threshold;
			// Colours are copied, so that a colour setter on the clone leaves the source alone.
			retstate.m_ambient_color = CopyColor(m_ambient_color);
			retstate.m_ambient_light_scale = m_ambient_light_scale;
			retstate.m_apply_precipitation_offset = m_apply_precipitation_offset;
			retstate.m_assume_vertical_normal = m_assume_vertical_normal;
			retstate.m_blend_constant = m_blend_constant;
			retstate.m_bump_map_scale = m_bump_map_scale;
			retstate.m_destination_blend = m_destination_blend;
			retstate.m_detail_map_scale = m_detail_map_scale;
			retstate.m_diffuse_color = CopyColor(m_diffuse_color);
			retstate.m_double_sided = m_double_sided;
			retstate.m_emissive_color = CopyColor(m_emissive_color);
			retstate.m_emissive_mode = m_emissive_mode;
			retstate.m_force_texture_clamp = m_force_texture_clamp;
			retstate.m_force_texture_wrap = m_force_texture_wrap;
			retstate.m_is_specular = m_is_specular;
			retstate.m_no_shadow = m_no_shadow;
			retstate.m_no_z_write = m_no_z_write;
			retstate.m_precipitation = m_precipitation;
			retstate.m_precipitation_offset = m_precipitation_offset;
			retstate.m_prelit_vertices = m_prelit_vertices;
			retstate.m_reflection_scale = m_reflection_scale;
			retstate.m_set_final_alpha_render = m_set_final_alpha_render;
			retstate.m_skinned_mesh = m_skinned_mesh;
			retstate.m_source_blend = m_source_blend;
			retstate.m_specular_bloom_floor = m_specular_bloom_floor;
			retstate.m_specular_color = CopyColor(m_specular_color);
			retstate.m_specular_power = m_specular_power;
			// The texture is deep-copied so sub-texture edits on the clone do not reach the
			// source. A null texture stays null.
			if (m_texture != null) retstate.m_texture = m_texture.Clone();
			retstate.m_use_global_environment_map = m_use_global_environment_map;
			retstate.m_volume_shadow = m_volume_shadow;
			retstate.m_z_test_alpha = m_z_test_alpha;
			retstate.m_z_write_alpha = m_z_write_alpha;
			retstate.m_blend_diffuse_by_diffuse_alpha = m_blend_diffuse_by_diffuse_alpha;
			retstate.m_blend_diffuse_by_inverse_specular_alpha = m_blend_diffuse_by_inverse_specular_alpha;
			retstate.m_blend_environment_by_inverse_diffuse_alpha = m_blend_environment_by_inverse_diffuse_alpha;
			retstate.m_blend_environment_by_specular_alpha = m_blend_environment_by_specular_alpha;
			retstate.m_bloom_material_by_copying = m_bloom_material_by_copying;
			retstate.m_bloom_material_modulating_by_alpha = m_bloom_material_modulating_by_alpha;
			retstate.m_fresnel_diffuse = m_fresnel_diffuse;
			retstate.m_fresnel_reflection = m_fresnel_reflection;
			retstate.m_fresnel_specular = m_fresnel_specular;
			retstate.m_zbias = m_zbias;
			retstate.m_no_specular_bloom = m_no_specular_bloom;
			retstate.m_specular_map_power_scale = m_specular_map_power_scale;
			return retstate;
		}
	}
}
