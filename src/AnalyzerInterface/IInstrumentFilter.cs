/*
 * A predicate over instruments, shaped to fit LINQ's Where.
 */
namespace AnalyzerInterface
{
    public interface IInstrumentFilter
    {
        bool Match(IInstrument instr);
    }
}
