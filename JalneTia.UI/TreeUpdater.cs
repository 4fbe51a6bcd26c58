namespace JalneTia.UI
{
    /// <summary>
    /// Updater of the tree nodes' status; frmMain only holds a field of it.
    /// </summary>
    public class TreeUpdater
    {
    }
}
