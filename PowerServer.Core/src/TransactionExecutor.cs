/*
 * Runs requests against one shared DatabaseTransaction and uses its Gate semaphore so that gated
 * work on that transaction runs one at a time. ExecuteRequestAsync processes a request without the
 * Gate and may auto-commit afterwards. ExecuteTransactionAsync takes the Gate, marks the
 * transaction Running, processes the request, commits or rolls back when commits are implicit, and
 * then restores Active. CommitAsync and RollbackAsync also hold the Gate, so they cannot overlap a
 * gated request, and they record their statistic only after the operation returns.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PowerServer.Core;

internal sealed partial class TransactionExecutor
{
    private readonly DatabaseTransaction transaction;
    private readonly StatisticsLogger logger;

    public TransactionExecutor( DatabaseTransaction transaction, StatisticsLogger logger )
    {
        this.transaction = transaction;
        this.logger = logger;
    }

    public async Task<ResultBase> ExecuteRequestAsync( DynamicRequestHandler request, IRequestProcessor processor, CancellationToken token )
    {
        // This must run first, because the log line below reads the connection state through the
        // request's data context.
        request.SetDataContext( this.transaction.GetDataContext() );

        this.logger.Log( $"Execute Request: Request Id={request.GetTarget().TransactionId}, Status={this.transaction.GetStatus()}, ConnectionState={request.GetDataContext().CurrentConnection.DbConnection?.State}, LastAccess={this.transaction.GetLastAccessTime()}, Target={request.GetTarget().GetTypeName()}, Method={request.GetTarget().GetMethodName()}, Kind={request.GetTarget().GetRequestKind()}, AutoCommit={this.IsAutoCommit()}" );

        await processor.ProcessAsync( request, token );

        // The transaction is committed only if auto-commit applies and it is still active after
        // processing.
        if ( this.CanAutoCommit() && this.transaction.IsActive() )
        {
            await this.CommitTransactionAsync( token );
        }

        return request.Result;
    }

    public async Task CommitAsync( CancellationToken token )
    {
        this.logger.Log( $"Transaction: Request Id={this.transaction.GetTransactionId()}, Status={this.transaction.GetStatus()}, ConnectionState={this.transaction.GetDataContext().CurrentTransaction?.DbTransaction?.Connection?.State}" );

        // The wait sits outside the try, so a cancelled wait throws before anything is acquired
        // and Release is not reached.
        await this.transaction.Gate.WaitAsync( token );

        try
        {
            await this.transaction.CommitAsync( token );
        }
        finally
        {
            this.transaction.Gate.Release();
        }

        // This is skipped if the commit throws; the Gate is still released by the finally block.
        this.transaction.GetStatistics().AddCommit();
    }

    /// <summary>
    /// The status moves to Running while the Gate is held, and once the Gate was taken the finally
    /// block returns it to Active. This applies whether the request ended in success, rollback or an exception.
    /// </summary>
    public async Task ExecuteTransactionAsync( DynamicRequestHandler request, IRequestProcessor processor, CancellationToken token )
    {
        this.logger.Log( $"Transaction: Request Id={request.GetTarget().TransactionId}, Status={this.transaction.GetStatus()}, LastAccess={this.transaction.GetLastAccessTime()}, Target={request.GetTarget().GetTypeName()}, Method={request.GetTarget().GetMethodName()}, Kind={request.GetTarget().GetRequestKind()}, AutoCommit={this.IsAutoCommit()}" );

        if ( this.transaction.GetStatus() == TransactionStatus.FailedCommit )
        {
            // Auto-rollback occurred, set status to Created so transaction gets ended properly
            this.transaction.SetStatus( TransactionStatus.Created );
        }

        if ( ( this.transaction.GetStatus() != TransactionStatus.Created ) && ( this.transaction.GetStatus() != TransactionStatus.Active ) )
        {
            request.Result = new SqlErrorResult( $"Transaction Status can't be '{this.transaction.GetStatus()}'" );
        }

        // This flag guards Release. If WaitAsync throws on cancellation, the catch turns the
        // exception into an error result, and the finally must not release a Gate it never took.
        var gateTaken = false;

        try
        {
            try
            {
                await this.transaction.Gate.WaitAsync( token );
                gateTaken = true;

                this.transaction.SetStatus( TransactionStatus.Running );
                this.transaction.UpdateLastAccess();

                this.logger.Log( $"Wait For Transaction Execution: Request Id={request.GetTarget().TransactionId}, Status={this.transaction.GetStatus()}, ConnectionState={this.transaction.GetDataContext().CurrentTransaction?.DbTransaction?.Connection?.State}" );

                request.SetDataContext( this.transaction.GetDataContext() );

                await processor.ProcessAsync( request, token );

                // With implicit commit, a successful result is committed and any other result is
                // rolled back before the Gate is freed.
                if ( this.IsImplicitCommit() )
                {
                    if ( request.Result.IsSuccess )
                    {
                        await this.CommitTransactionAsync( token );
                    }
                    else
                    {
                        await this.RollbackTransactionAsync( token );
                    }
                }

                this.logger.Log( $"End Transaction Lock: Request Id={request.GetTarget().TransactionId}, Status={this.transaction.GetStatus()}, ConnectionState={this.transaction.GetDataContext().CurrentTransaction?.DbTransaction?.Connection?.State}" );
            }
            catch ( Exception exc )
            {
                if ( this.IsImplicitCommit() )
                {
                    await this.RollbackTransactionAsync( token );
                }

                request.Result = new SqlErrorResult( exc );
            }
        }
        finally
        {
            if ( gateTaken )
            {
                this.transaction.SetStatus( TransactionStatus.Active );
                this.transaction.Gate.Release();
            }
        }

        // This runs after the Gate is released. The cast throws if the request context does not
        // implement IRequestStatistics.
        this.transaction.GetStatistics().AddRequest( (IRequestStatistics)request.GetRequestContext() );
    }

    public async Task RollbackAsync( CancellationToken token )
    {
        this.logger.Log( $"Transaction: Request Id={this.transaction.GetTransactionId()}, Status={this.transaction.GetStatus()}, ConnectionState={this.transaction.GetDataContext().CurrentTransaction?.DbTransaction?.Connection?.State}" );

        await this.transaction.Gate.WaitAsync( token );

        try
        {
            // The Gate keeps this rollback from running while a gated request holds the
            // transaction.
            await this.transaction.RollbackAsync( token );
        }
        finally
        {
            this.transaction.Gate.Release();
        }

        // The rollback is counted only after RollbackAsync returns without an exception.
        this.transaction.GetStatistics().AddRollback();
    }
}
