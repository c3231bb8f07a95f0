/*
 * Defines the contract an output format implements: writing, validation, extensions and
 * descriptions.
 */
namespace EvviRex
{
	internal interface IObjectWriter
	{
		void Write(string fileName, ObjectModel objectModel);
        bool Validate(ObjectModel objectModel);
        string[] GetExtension();
        string[] GetDescription();
    }
}
