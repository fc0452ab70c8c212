/*
 * Base attribute that keeps the filter operators passed to its constructor in a list, in the given
 * order; passing none leaves the list empty.
 */
using System;
using System.Collections.Generic;

using PowerServer.Core;

internal abstract partial class FilterAttribute : Attribute
{
    private bool _methodNameRequired = true;

    private List<FilterOperator> _filterOperatorTypes = new List<FilterOperator>();

    public FilterAttribute(params FilterOperator[] filterOperatorTypes)
    {
        FilterOperatorType.AddRange(filterOperatorTypes);
    }

    public List<FilterOperator> FilterOperatorType => _filterOperatorTypes;
}
