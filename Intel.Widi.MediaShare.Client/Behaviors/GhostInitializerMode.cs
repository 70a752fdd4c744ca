namespace Intel.Widi.MediaShare.Client.Behaviors
{
    /// <summary>
    /// Chooses the reference the ghost's placement is measured from.
    /// </summary>
    public enum GhostInitializerMode
    {
        Holder, // The ghost is relative to its holder.
        Stage, // The ghost by default is placed at the center of the stage. The Offset.X and Offset.Y can be used to adjust the placement.
    }
}
