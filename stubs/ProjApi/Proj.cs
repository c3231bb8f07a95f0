// Stand-in for the ProjApi PROJ.4 wrapper (pj_init_plus, pj_transform); it computes with Debian's PROJ library (libproj.so.25) through its current proj_* API.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ProjApi
{
	public static class ProjLoader
	{
		/// <summary>
		/// Loads the PROJ library by creating the context that all calls share.
		/// </summary>
		public static void LoadDll()
		{
			Proj.Context();
		}
	}

	/// <summary>
	/// PROJ.4 calls with PROJ.4 units: geographic coordinates are longitude, latitude in radians,
	/// projected ones easting, northing in the units of the definition.
	/// </summary>
	public class Proj
	{
		// The exact soname, so that Mono finds the library without a dllmap.
		const string Library = "libproj.so.25";

		[DllImport(Library)]
		static extern IntPtr proj_context_create();

		[DllImport(Library)]
		static extern void proj_context_use_proj4_init_rules(IntPtr ctx, int enable);

		[DllImport(Library)]
		static extern IntPtr proj_create(IntPtr ctx, string definition);

		[DllImport(Library)]
		static extern IntPtr proj_create_crs_to_crs_from_pj(IntPtr ctx, IntPtr source, IntPtr target, IntPtr area, IntPtr options);

		[DllImport(Library)]
		static extern IntPtr proj_normalize_for_visualization(IntPtr ctx, IntPtr operation);

		[DllImport(Library)]
		static extern IntPtr proj_destroy(IntPtr p);

		[DllImport(Library)]
		static extern int proj_get_type(IntPtr p);

		[DllImport(Library)]
		static extern IntPtr proj_trans_generic(IntPtr p, int direction, double[] x, IntPtr sx, IntPtr nx, double[] y, IntPtr sy, IntPtr ny, double[] z, IntPtr sz, IntPtr nz, double[] t, IntPtr st, IntPtr nt);

		[DllImport(Library)]
		static extern int proj_errno(IntPtr p);

		[DllImport(Library)]
		static extern int proj_errno_reset(IntPtr p);

		[DllImport(Library)]
		static extern int proj_context_errno(IntPtr ctx);

		// PJ_TYPE_GEOGRAPHIC_CRS, PJ_TYPE_GEOGRAPHIC_2D_CRS and PJ_TYPE_GEOGRAPHIC_3D_CRS.
		const int FirstGeographicType = 11;
		const int LastGeographicType = 13;
		const int Forward = 1;

		static readonly object sync = new object();
		static IntPtr context;
		static readonly Dictionary<Tuple<IntPtr, IntPtr>, IntPtr> operations = new Dictionary<Tuple<IntPtr, IntPtr>, IntPtr>();

		internal static IntPtr Context()
		{
			lock (sync)
			{
				if (context == IntPtr.Zero)
				{
					context = proj_context_create();
					// "+init=epsg:..." keeps its PROJ.4 meaning (longitude first).
					proj_context_use_proj4_init_rules(context, 1);
				}
				return context;
			}
		}

		/// <summary>
		/// Makes a coordinate system from a PROJ.4 definition such as "+proj=utm +zone=31
		/// +datum=WGS84". Returns IntPtr.Zero when the definition is not understood.
		/// </summary>
		public static IntPtr pj_init_plus(string definition)
		{
			lock (sync)
			{
				return proj_create(Context(), definition.Contains("+type=crs") ? definition : definition + " +type=crs");
			}
		}

		/// <summary>
		/// Transforms point_count points in place from src to dst; point_offset is the step between
		/// two points in the arrays, z may be null. Returns 0, or the PROJ error number, in which
		/// case the failed points hold infinity.
		/// </summary>
		public static int pj_transform(IntPtr src, IntPtr dst, long point_count, int point_offset, double[] x, double[] y, double[] z)
		{
			lock (sync)
			{
				IntPtr operation = Operation(src, dst);
				if (operation == IntPtr.Zero)
				{
					int error = proj_context_errno(context);
					return error != 0 ? error : -1;
				}
				int step = Math.Max(point_offset, 1);
				if (IsGeographic(src))
				{
					Scale(x, y, point_count, step, 180.0 / Math.PI);
				}
				IntPtr stride = new IntPtr(step * sizeof(double));
				IntPtr count = new IntPtr(point_count);
				proj_errno_reset(operation);
				proj_trans_generic(operation, Forward, x, stride, count, y, stride, count,
					z, z == null ? IntPtr.Zero : stride, z == null ? IntPtr.Zero : count, null, IntPtr.Zero, IntPtr.Zero);
				if (IsGeographic(dst))
				{
					Scale(x, y, point_count, step, Math.PI / 180.0);
				}
				return proj_errno(operation);
			}
		}

		/// <summary>
		/// The operation from src to dst, made once per pair, with longitude/easting first and
		/// degrees for geographic systems.
		/// </summary>
		static IntPtr Operation(IntPtr src, IntPtr dst)
		{
			Tuple<IntPtr, IntPtr> key = Tuple.Create(src, dst);
			IntPtr operation;
			if (!operations.TryGetValue(key, out operation))
			{
				IntPtr raw = proj_create_crs_to_crs_from_pj(Context(), src, dst, IntPtr.Zero, IntPtr.Zero);
				if (raw == IntPtr.Zero)
				{
					return IntPtr.Zero;
				}
				operation = proj_normalize_for_visualization(context, raw);
				proj_destroy(raw);
				if (operation != IntPtr.Zero)
				{
					operations.Add(key, operation);
				}
			}
			return operation;
		}

		static bool IsGeographic(IntPtr crs)
		{
			int type = proj_get_type(crs);
			return type >= FirstGeographicType && type <= LastGeographicType;
		}

		static void Scale(double[] x, double[] y, long count, int step, double factor)
		{
			for (long i = 0; i < count; i++)
			{
				x[i * step] *= factor;
				y[i * step] *= factor;
			}
		}
	}
}
