namespace torneTec.Veos.Common.Components.SystemBuilder.Delegates
{
    /// <param name="sender">
    /// The sender.
    /// </param>
    /// <param name="value">
    /// The value.
    /// </param>
    public delegate void CanStopBuildEventHandler(object sender, bool value);
}
