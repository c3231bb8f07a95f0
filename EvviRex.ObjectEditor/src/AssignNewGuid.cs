/*
 * Batch operation that gives the model a newly generated random GUID each time it is performed.
 */
using System;

// my namespaces
using EvviRex.Coordinates;
using EvviRex.ObjectModel3D;

namespace EvviRex.ObjectEditor
{
	public class AssignNewGuid : Interfaces.BatchOperator
	{
		public AssignNewGuid()
		{ }

		override public string ToString()
		{
			return "Assign new GUID";
		}

		public void Perform(ObjectModel obj)
		{
			obj.GUID = Guid.NewGuid();
		}
	}
}
