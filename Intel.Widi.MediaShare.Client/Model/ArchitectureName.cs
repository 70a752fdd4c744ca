/*
 * Processor generation names, numbered 0 to 4 in declared order.
 */
namespace Intel.Widi.MediaShare.Client.Model
{
    public enum ArchitectureName
    {
        FirstGen,
        IvyBridge,
        SandyBridge,
        Haswell,
        Other
    }
}
