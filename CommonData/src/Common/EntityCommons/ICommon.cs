namespace Common.EntityCommons
{
    /// <summary>
    /// Marks a data contract that travels between client and server.
    /// </summary>
    public interface ICommon
    {
    }
}
