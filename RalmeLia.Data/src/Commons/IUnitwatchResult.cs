/*
 * Read-only bundle of measurements: processor and memory valley, peak and average figures as
 * float, last memory and elapsed milliseconds, plus double-precision totals of the same kinds;
 * nothing can be set through it.
 */
namespace RalmeLia.Commons;

public interface IUnitwatchResult
{
    float ValleyProcessor { get; }

    float PeakProcessor { get; }

    float AverageProcessor { get; }

    float ValleyMemory { get; }

    float PeakMemory { get; }

    float AverageMemory { get; }

    float LastMemory { get; }

    long ElapsedMilliseconds { get; }

    double TotalPeakMemory { get; }

    double TotalValleyMemory { get; }

    double TotalMemory { get; }

    double TotalPeakProcessor { get; }

    double TotalValleyProcessor { get; }

    double TotalProcessor { get; }

    double TotalMilliseconds { get; }
}
