/*
 * Decodes block-compressed pixels from a reader already positioned at their start, writing each
 * 4x4 block straight into the given TextureImage. Every block has two 5-6-5 endpoint colours and
 * 2-bit indices. Codes above DXT1 first read 8 extra alpha bytes, which DXT2 and DXT3 use as 4-bit
 * values and DXT4 and DXT5 as two endpoints with 3-bit indices.
 */
using System;
using System.IO;
using EvviRex.TextureObject;

namespace EvviRex.TextureLoader {
	public class DXTDecompressor {
		public DXTDecompressor( ) { }

		public static void ReadDXTData( BinaryReader dxt, TextureImage tex, BMPLoader.BMPCompression compression, int width,
			int height ) {
			byte[, ] colors = new byte[4, 4];
			byte[] alphaIndices = new byte[8];

			for ( int i = 0; i < height; i += 4 ) {
				for ( int j = 0; j < width; j += 4 ) {
					ulong alpha = 0;

					if ( compression > BMPLoader.BMPCompression.DXT1 ) {
						alpha = dxt.ReadUInt64( );
					}

					// The endpoints are split below so that index 0 holds blue, 1 green and 2 red,
					// each moved to the top of its byte; 0xF800 becomes red 248 with green and
					// blue 0.
					ushort c0 = dxt.ReadUInt16( );
					ushort c1 = dxt.ReadUInt16( );

					uint colorIndices = dxt.ReadUInt32( );

					// Color
					colors[0, 0] = (byte)( ( c0 & 0x1F ) << 3 ); // 00011111
					colors[0, 1] = (byte)( ( c0 & 0x7E0 ) >> 3 ); // 00000111 11100000
					colors[0, 2] = (byte)( ( c0 & 0xF800 ) >> 8 ); // 11111000 00000000
					colors[0, 3] = 255;

					colors[1, 0] = (byte)( ( c1 & 0x1F ) << 3 ); // 00011111
					colors[1, 1] = (byte)( ( c1 & 0x7E0 ) >> 3 ); // 00000111 11100000
					colors[1, 2] = (byte)( ( c1 & 0xF800 ) >> 8 ); // 11111000 00000000
					colors[1, 3] = 255;

					if ( compression > BMPLoader.BMPCompression.DXT3 ) {
						// Alpha
						alphaIndices[0] = (byte)( alpha & 0xFF );
						alphaIndices[1] = (byte)( ( alpha & 0xFF00 ) >> 8 );

						// Here alphaIndices is the eight-entry alpha palette. When the first
						// endpoint is not smaller, six values are interpolated in sevenths with
						// rounding, so 255 and 0 give 219, 182, 146, 109, 73 and 36. Otherwise
						// four are interpolated in fifths and the last two are fixed at 0 and 255.
						if ( alphaIndices[0] >= alphaIndices[1] ) {
							alphaIndices[2] = (byte)( ( 6 * alphaIndices[0] + 1 * alphaIndices[1] + 3 ) / 7 );
							alphaIndices[3] = (byte)( ( 5 * alphaIndices[0] + 2 * alphaIndices[1] + 3 ) / 7 );
							alphaIndices[4] = (byte)( ( 4 * alphaIndices[0] + 3 * alphaIndices[1] + 3 ) / 7 );
							alphaIndices[5] = (byte)( ( 3 * alphaIndices[0] + 4 * alphaIndices[1] + 3 ) / 7 );
							alphaIndices[6] = (byte)( ( 2 * alphaIndices[0] + 5 * alphaIndices[1] + 3 ) / 7 );
							alphaIndices[7] = (byte)( ( 1 * alphaIndices[0] + 6 * alphaIndices[1] + 3 ) / 7 );
						}
						else {
							alphaIndices[2] = (byte)( ( 4 * alphaIndices[0] + 1 * alphaIndices[1] + 2 ) / 5 );
							alphaIndices[3] = (byte)( ( 3 * alphaIndices[0] + 2 * alphaIndices[1] + 2 ) / 5 );
							alphaIndices[4] = (byte)( ( 2 * alphaIndices[0] + 3 * alphaIndices[1] + 2 ) / 5 );
							alphaIndices[5] = (byte)( ( 1 * alphaIndices[0] + 4 * alphaIndices[1] + 2 ) / 5 );
							alphaIndices[6] = 0;
							alphaIndices[7] = 255;
						}
					}

					// Codes above DXT1 always use four colours. DXT1 with c0 <= c1 uses three, and
					// the fourth is all zero, so its alpha of 0 makes those pixels transparent in
					// the DXT1 branch below.
					if ( compression > BMPLoader.BMPCompression.DXT1 || c0 > c1 ) {
						for ( int k = 0; k < 4; ++k ) {
							colors[2, k] = (byte)( ( 2 * colors[0, k] + colors[1, k] ) / 3 );
							colors[3, k] = (byte)( ( colors[0, k] + 2 * colors[1, k] ) / 3 );
						}
					}
					else {
						for ( int k = 0; k < 4; ++k ) {
							colors[2, k] = (byte)( ( colors[0, k] + colors[1, k] ) / 2 );
							colors[3, k] = 0;
						}
					}

					for ( int k = 0; k < 4; ++k ) {
						for ( int l = 0; l < 4; ++l ) {
							// k is the column and l the row in the block, so the pixel at row 1,
							// column 2 is number 6 and takes its colour index from bits 12 and 13.
							int num_color = 4 * l + k;
							int index_mask = (int)( ( colorIndices & 3 * (int)Math.Pow( 4, num_color ) ) >> ( 2 * num_color ) );

							if ( compression > BMPLoader.BMPCompression.DXT3 ) {
								// Three bits per pixel after the two alpha endpoints; pixel 0 uses
								// bits 16 to 18.
								byte alpha_mask = (byte)( ( alpha & 0x70000UL * (ulong)Math.Pow( 8, num_color ) ) >> ( 16 + 3 * num_color ) );
								tex.SetPixel( i + l, j + k, colors[index_mask, 2], colors[index_mask, 1], colors[index_mask, 0],
									alphaIndices[alpha_mask] );
							}
							else if ( compression > BMPLoader.BMPCompression.DXT1 ) {
								// Four bits per pixel, multiplied by 0x11 so 0xF becomes 255 and
								// 0x8 becomes 136.
								byte alpha_mask = (byte)( 0x11 * ( ( alpha & 0x0FUL * (ulong)Math.Pow( 16, num_color ) ) >> ( 4 * num_color ) ) );
								tex.SetPixel( i + l, j + k, colors[index_mask, 2], colors[index_mask, 1], colors[index_mask, 0],
									alpha_mask );
							}
							else {
								tex.SetPixel( i + l, j + k, colors[index_mask, 2], colors[index_mask, 1], colors[index_mask, 0],
									colors[index_mask, 3] );
							}
						}
					}
				}
			}
		}
	}
}
