using System;

/// <summary>
/// Handles NamedRequest requests, with ParameterizedCommand as the command type.
/// </summary>
[RegisterFor(typeof(NamedRequest))]
internal sealed class ExecuteProcedureHandler : ProcedureHandler<NamedRequest, ParameterizedCommand>
{
    public ExecuteProcedureHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
protected override Task ExecuteQueryInternal(HandlerContext<NamedRequest, ParameterizedCommand> c, System.Threading.CancellationToken t) => throw null;
}
