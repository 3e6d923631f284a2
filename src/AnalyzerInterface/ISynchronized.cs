/*
 * Named value slot; untyped ValueAsObject lets reflection-driven code copy and serialize fields.
 */
namespace AnalyzerInterface
{
    public interface ISynchronized
    {
        string Name { get; }
        object ValueAsObject { get; set; }
    }

    public interface ISynchronized<T> : ISynchronized
    {
        T Value { get; set; }
    }
}
