// The namespace that Form_principale.4.cs imports; none of the pieces calls a member of it.
namespace GuidHelper
{
}
