/*
 * Contract for objects that can report validity as a boolean or through a check method.
 */
namespace Landeno.EecLabelGenerator.Contract
{
    public interface ICanBeValidated
    {
        bool IsValid();
        void Validate();
    }
}
