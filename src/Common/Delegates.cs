namespace Common
{
    public delegate void Action();

    public delegate TResult Func<TResult>();

    public delegate void EventHandler<TSender, TArgs>(TSender sender, TArgs e);

    /// <summary>
    /// An event raised again by another sender, with the sender that raised it first.
    /// </summary>
    public delegate void ForwardedEventHandler<TSender, TOriginalSender, TArgs>(TSender sender, TOriginalSender originalSender, TArgs e);
}
