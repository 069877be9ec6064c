/// <summary>
/// Holds one request's progress and completion callbacks, typed by WwwLoaderManager's delegates,
/// and invokes each only when a handler is attached, forwarding the path and the current and total
/// progress values.
/// </summary>
public class WwwLoaderOrderEvent
{
    public WwwLoaderManager.DelegateLoaderProgress OnLoaderProgress;
    public WwwLoaderManager.DelegateLoaderComplete OnLoaderComplete;

    public void InvokeLoaderProgress(string path, float currentValue, float totalValue)
    {
        if (OnLoaderProgress != null)
        {
            OnLoaderProgress(path, currentValue, totalValue);
        }
    }

    public void InvokeLoaderComplete()
    {
        if (OnLoaderComplete != null)
        {
            OnLoaderComplete();
        }
    }
}
