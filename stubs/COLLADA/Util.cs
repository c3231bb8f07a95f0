// Stand-in for the COLLADA loader's Util helpers: a primitive's inputs with VERTEX expanded, and one element of an input's source data.
using System;
using System.Collections.Generic;

namespace COLLADA
{
	public static class Util
	{
		/// <summary>
		/// The primitive's inputs in order, a VERTEX input replaced by the inputs of its vertices
		/// element (POSITION, NORMAL, ...), which take the VERTEX input's offset.
		/// </summary>
		public static List<Document.Input> getAllInputs(Document doc, Document.Primitive primitive)
		{
			List<Document.Input> inputs = new List<Document.Input>();
			foreach (Document.Input input in primitive.Inputs)
			{
				List<Document.Input> vertexInputs;
				if (input.semantic == "VERTEX" && doc.vertices.TryGetValue(input.source, out vertexInputs))
				{
					foreach (Document.Input vertexInput in vertexInputs)
					{
						Document.Input expanded = new Document.Input();
						expanded.semantic = vertexInput.semantic;
						expanded.offset = input.offset;
						expanded.source = vertexInput.source;
						inputs.Add(expanded);
					}
				}
				else
				{
					inputs.Add(input);
				}
			}
			return inputs;
		}

		/// <summary>
		/// Element index of the input's source: stride values from the accessor's offset on.
		/// </summary>
		public static float[] GetSourceElement(Document doc, Document.Input input, int index)
		{
			Document.Source source = doc.sources[input.source];
			float[] element = new float[source.stride];
			Array.Copy(source.data, source.offset + index * source.stride, element, 0, source.stride);
			return element;
		}
	}
}
