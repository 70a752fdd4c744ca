/*
 * Tells Apply whether to visit the next item or stop.
 */
namespace Intel.FlexServices.Components.Extensions
{
    public enum ApplyAction
    {
        Continue = 0,
        Break = 1,
    }
}
