namespace DallaVo.Data;

/// <summary>
///     Linq Extension
/// </summary>
public static class GroupExtend
{
    /// <summary>
    ///     Convert a Group to list of ModelGetter
    /// </summary>
    /// <param name="groups">Grouping data</param>
    /// <returns>List of ModelGetter</returns>
    /// <remarks> Included keys for each ModelGetter </remarks>
    public static IEnumerable<KeyValuePair<IGroupingKey, IModelGetter>>
        ToDetails(this IEnumerable<IGrouping<object, IGroupingGetter>> groups)
    {
        var result = new List<KeyValuePair<IGroupingKey, IModelGetter>>();

        // Each top-level group key becomes a root GroupingKey without parents; nested keys chain
        // to it through Parents.
        foreach (var group in groups)
        {
            IGroupingKey key = new GroupingKey(group.Key);
            // Detail rows are appended in group order, so the output keeps the input ordering; an
            // empty input gives an empty list.
            result.AddRange(ToDetails(key, group));
        }

        return result;
    }

    /// <summary>
    ///     Convert a Group to list of LinearGroupingGetter
    /// </summary>
    /// <param name="groups">Grouping data</param>
    /// <returns>List of LinearGroupingGetter</returns>
    /// <remarks> Included a LinearGroupingGetter of Grouping type </remarks>
    public static IEnumerable<ILinearGetter>
        ToLinear(this IEnumerable<IGrouping<object, IGroupingGetter>> groups)
    {
        var result = new List<ILinearGetter>();

        // Each group is wrapped in Begin and End markers at level 0, with its contents starting at
        // level 1.
        foreach (var group in groups)
        {
            // For keys A and B with one row each, the sequence is Begin A, value, End A, Begin B,
            // value, End B.
            result.Add(new LinearGetter(group.Key, 0, true));
            result.AddRange(ToLinear(1, group));
            result.Add(new LinearGetter(group.Key, 0, false));
        }

        return result;
    }


    /// <summary>
    ///     Convert a Group to list of GroupSet
    /// </summary>
    /// <param name="groups">Grouping data</param>
    /// <returns>List of GroupSet</returns>
    /// <remarks> A GroupSet include a group of values included ancestor keys </remarks>
    public static IEnumerable<IGroupSet> ToGourpList(this IEnumerable<IGrouping<object, IGroupingGetter>> groups)
    {
        var result = new List<IGroupSet>();

        foreach (var group in groups)
        {
            // The key list starts with the top-level key; deeper levels copy it and append their
            // own key.
            var keys = new List<object> { group.Key };

            result.AddRange(ToGourpList(keys, group));
        }

        return result;
    }

    private static IEnumerable<KeyValuePair<IGroupingKey, IModelGetter>>
        ToDetails(IGroupingKey key, IGrouping<object, IGroupingGetter> group)
    {
        var result = new List<KeyValuePair<IGroupingKey, IModelGetter>>();

        foreach (var getter in group)
            if (getter.IsGroup)
            {
                // A subgroup key records the enclosing key as its parent, so a detail row carries
                // its full key path.
                IGroupingKey subKey = new GroupingKey(getter.Key, key);
                result.AddRange(ToDetails(subKey, getter));
            }
            else
            {
                // A plain row is paired with the nearest enclosing key, not with the root key.
                result.Add(new KeyValuePair<IGroupingKey, IModelGetter>(key, getter));
            }

        return result;
    }

    private static IEnumerable<ILinearGetter>
        ToLinear(int level, IGrouping<object, IGroupingGetter> group)
    {
        var result = new List<ILinearGetter>();

        foreach (var getter in group)
            if (getter.IsGroup)
            {
                // The Begin and End markers of a subgroup share its level, so a consumer can match
                // them by level and key.
                result.Add(new LinearGetter(getter.Key, level, true));
                result.AddRange(ToLinear(level + 1, getter));
                result.Add(new LinearGetter(getter.Key, level, false));
            }
            else
            {
                // This cast requires every non-group getter to derive from ModelGetter; any other
                // implementation throws InvalidCastException.
                result.Add(new LinearGetter((ModelGetter)getter));
            }

        return result;
    }


    private static IEnumerable<IGroupSet> ToGourpList(IEnumerable<object> keys, IGrouping<object, IGroupingGetter> group)
    {
        var result = new List<IGroupSet>();

        foreach (var getter in group)
            if (getter.IsGroup)
            {
                // The list is copied so that sibling subgroups do not see each other's keys.
                var subKeys = keys.ToList();
                subKeys.Add(getter.Key);
                result.AddRange(ToGourpList(subKeys, getter));
            }
            else
            {
                // At the first non-group item, the whole group becomes one set, and the method
                // returns without visiting the remaining items.
                result.Add(new GroupSet(keys,
                    group.Select(x => x as IModelGetter)));

                return result;
            }

        return result;
    }
}
