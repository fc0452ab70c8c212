/*
 * Handler registered for ObjectParameterList requests, built on the procedure handler base with
 * the service provider passed straight through.
 */
using System;

[RegisterFor(typeof(ObjectParameterList))]
internal sealed class ExecuteNonQueryHandler : ProcedureHandler<ObjectParameterList, ExtensionHandler>
{
    public ExecuteNonQueryHandler(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
protected override Task ExecuteQueryInternal(HandlerContext<ObjectParameterList, ExtensionHandler> context, System.Threading.CancellationToken cancellationToken) => throw null;
}
