/*
 * Stateful wrapper for dynamic models that adds the buffer the row belongs to. The tracker sets
 * this buffer at creation, on delete, on a cancelled delete and on property-state changes. The
 * update path reads it to order statements. Name-based value access goes by column index first and
 * falls back to the base lookup when the accessor does not know the name.
 */
using System;
using System.Linq;

namespace DallaVo.Data
{
    using RalmeLia.Data;

    internal class DwDynamicStatefulModel : DynamicStatefulModel, IDwStatefulModel
    {
          public DwDynamicStatefulModel(IModelFactory<DynamicModel> modelFactory, DynamicModel dynamicModel,
              ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy, DwBuffer dwBuffer)
              :base(modelFactory, dynamicModel, modelState, changeTrackingStrategy)
          {
                DwBuffer = dwBuffer;
          }

          public DwBuffer DwBuffer
          {
                get; private set;
          }

          /// <summary>
          /// Only updatable properties are compared, so changes to other columns do not count; with
          /// onlyCheckKeyProperty, only the updatable key columns are checked. The accessor's meta
          /// must be DwDynamicModelMeta, or the cast throws.
          /// </summary>
          protected override bool AnyValueChanged(bool onlyCheckKeyProperty = false)
          {
                var modelMeta = (DwDynamicModelMeta)_accessor.ModelMeta;

                var results = onlyCheckKeyProperty ? modelMeta.UpdatableProperties.Where(m => m.IsKey)
                      : modelMeta.UpdatableProperties;

                return results.Any(x => !IsValueEqual(x));
          }

          public void ChangeModelStateFromDelete(ModelState modelState, DwBuffer dwBuffer)
          {
                base.ChangeModelStateFromDelete(modelState);

                DwBuffer = dwBuffer;
          }

          public override void ChangeModelStateToDelete()
          {
                base.ChangeModelStateToDelete();

                // Moving to the delete buffer puts this row's update among the first ones sent.
                DwBuffer = DwBuffer.Delete;
          }

          public void UpdateDwBuffer(DwBuffer dwBuffer)
          {
                DwBuffer = dwBuffer;
          }

          // Because the property name in _name may contain the delimiter characters,
          // it need to get current/original value by index instead
          public override object GetCurrentValue(string name)
          {
                // A negative index means the accessor does not know the name, so the base name
                // lookup is used instead.
                var ordinal = _accessor.IndexOf(name);
                if (ordinal >= 0)
                {
                      return GetCurrentValue(ordinal);
                }
                else
                {
                      return base.GetCurrentValue(name);
                }
          }

          public override object GetOriginalValue(string name)
          {
                var ordinal = _accessor.IndexOf(name);
                if (ordinal >= 0)
                {
                      return GetOriginalValue(ordinal);
                }
                else
                {
                      return base.GetOriginalValue(name);
                }
          }

          public override void SetIdentityValue(string name, object value)
          {
                // When the name resolves to a column, the identity value is written as the current
                // value at that index.
                var ordinal = _accessor.IndexOf(name);
                if (ordinal >= 0)
                {
                      SetCurrentValue(ordinal, value);
                }
                else
                {
                      base.SetIdentityValue(name, value);
                }
          }

    }
}
