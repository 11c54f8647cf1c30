namespace Hive.Singletons
{
    /// <summary>
    /// Where a ScriptableObjectSingleton's asset lives.
    /// </summary>
    public interface IScriptableObjectPath
    {
        string GetFolder();
        string GetObjectName();
    }
}
