/*
 * Supplies MVC with model binders for this library's request and data types. For each model type
 * it walks a fixed list of formatters in order and wraps the first whose CanFormat accepts the
 * type in a ModelBinder. It returns null otherwise, so MVC moves on to its other providers.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using RalmeLia.Data.AspNetCore;

namespace DallaVo.Data.AspNetCore
{
    internal class DwModelBinderProvider : IModelBinderProvider
    {
        /// <summary>
        /// The list is created once per provider instance and is only read afterwards.
        /// </summary>
        private readonly IList<IDataFormater> _formaters;

        public DwModelBinderProvider()
        {
            // Order decides precedence: a type accepted by several formatters is bound by the
            // earliest one in this list.
            _formaters = new List<IDataFormater>
             {
                    new DataStoreFormater(),
                    new ModelStoreFormater(),
                    new ModelEntryFormater(),
                    new DwRetrieveRequestFormater(),
                    new DwUpdateRequestFormater(),
                    new DwCombinationRequestFormater()
             };
        }
        public IModelBinder GetBinder(ModelBinderProviderContext context)
        {
            var dataType = context.Metadata.ModelType;
            IDataFormater dataFormater = GetDataFormater(dataType);
            if (dataFormater != null)
                return new ModelBinder(dataFormater);
            // Null signals that this provider does not handle the type.
            return null;
        }

        private IDataFormater GetDataFormater(Type dataType)
        {
            foreach (var item in _formaters)
            {
                if (item.CanFormat(dataType))
                    return item;
            }
            return null;
        }
    }
}
