/*
 * Rewrites the expressions of a DataWindow's computed columns, one DataWindow at a time.
 * ParseAsync takes a single-slot gate, queues the DataWindow with its metadata and runs the
 * analysis on the thread pool. Each expression is refactored by the parser chosen for that
 * metadata. When refactoring fails, the column keeps a formatted version of the original
 * expression and a warning is logged. The queue is emptied and the gate released whenever a call
 * ends, including after cancellation or an error.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DallaVo.Data;
using Microsoft.Extensions.Logging;

namespace PowerServer.NetBuild.DWExport;

internal class DataWindowExpressionParser : IDataWindowExpressionParser
{
    private readonly ILogger _logger;
    /// <summary>
    /// Not readonly because a cancelled run may swap in a new empty queue.
    /// </summary>
    private ConcurrentQueue<QueueItem> _queue;
    private readonly SemaphoreSlim _gate = new SemaphoreSlim(1, 1);

    public DataWindowExpressionParser(ILogger logger)
    {
        _logger = logger;
        _queue = new ConcurrentQueue<QueueItem>();
    }

    public async Task ParseAsync(IDWMetadata dataWindow, IDwMeta dwMeta, CancellationToken cancellationToken)
    {
        // Calls run one at a time, and each enqueues one item and runs one dequeue, so each call
        // handles the item it just added.
        await _gate.WaitAsync(cancellationToken);
        try
        {
            _queue.Enqueue(new QueueItem(dataWindow, dwMeta));
            if (_queue.Count > 0)
            {
                await ExpressionAnalyzingAsync(cancellationToken);
            }
        }
        finally
        {
            // Clearing here means no item outlives its call, even when the run was cancelled
            // before it dequeued.
            _queue.Clear();
            _gate.Release();
        }
    }

    private Task ExpressionAnalyzingAsync(CancellationToken cancellationToken)
    {
        // Because the token is passed to Task.Run, an already-cancelled token stops the run before
        // it starts, and the await in ParseAsync then throws.
        return Task.Run(() =>
        {
            try
            {
                // The builder is shared by all columns of this item, so each warning also repeats
                // the messages of earlier failed columns; messages are joined with no separator.
                StringBuilder sb = new StringBuilder();
                cancellationToken.ThrowIfCancellationRequested();
                // If the dequeue fails, this run does nothing.
                if (_queue.TryDequeue(out var item))
                {
                    // Iterates a copy of the computed columns while each column's expression is
                    // written back through the concrete DWColumnMetadata type.
                    foreach (var c in item.DataWindow.ComputeColumns.ToList())
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        string expression = c.DwComputeExpression;
                        RefactorResult result = RefactorExpressionParserFactory.Current.GetParser(item.DwMeta).Parse(expression);
                        if (result.Succeeded)
                        {
                            expression = result.Expression.TrimEscapeCharacter();
                        }
                        else
                        {
                            expression = expression.FormatExpression();
                            foreach (var message in result.ErrorMessages)
                            {
                                if (!string.IsNullOrWhiteSpace(message))
                                {
                                    sb.Append(message.Replace("\r\n", " ").Replace("\r", "").Replace("\n", ""));
                                }
                            }
                            _logger.Log(new DWLogMessage(LogLevel.Warning, item.DataWindow) { Message = sb.ToString() });
                        }
                        ((DWColumnMetadata)c).DwComputeExpression = expression;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised inside the run is caught here, so the returned task
                // completes normally instead of ending as cancelled.
                if (_queue.Count > 0)
                {
                    _queue = new ConcurrentQueue<QueueItem>();
                }
            }
        }, cancellationToken);
    }

    private struct QueueItem
    {
        public QueueItem(IDWMetadata dataWindow, IDwMeta dwMeta)
        {
            DataWindow = dataWindow;
            DwMeta = dwMeta;
        }
        public IDWMetadata DataWindow { get; }
        public IDwMeta DwMeta { get; }
    }
}
