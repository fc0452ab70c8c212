/*
 * Keeps an original and a current instance of one model, plus a per-property modified flag set,
 * and answers whether the model and each property have changed. ChangeTrackingStrategy decides how
 * change is found: Snapshot compares original and current values, PropertyState reads the flags
 * set through SetPropertyState, and other strategies report no change. CheckedOut makes either
 * source count. ModelState moves only through the transitions SetModelStatus allows, except
 * through the two delete methods, which set it directly. Set-value operations copy current values
 * into embedded models through the composite accessor.
 */
namespace RalmeLia.Data;

internal abstract class StatefulModel<TModel> : IStatefulModel
{
    /// <summary>
    /// Baseline for snapshot comparison; ApplyDefaultValue also writes into it so that defaulted
    /// properties do not look changed.
    /// </summary>
    protected readonly TModel _originalModel;
    protected readonly TModel _currentModel;
    protected readonly IModelFactory<TModel> _modelFactory;
    protected readonly IModelAccessor<TModel> _accessor;
    /// <summary>
    /// Left null by the factory-only constructor, in which case per-property set-value operations
    /// do nothing.
    /// </summary>
    protected readonly ICompositeModelAccessor<TModel>? _compositeModelAccessor;

    private readonly int _propertyCount;
    /// <summary>
    /// Modified flags indexed by property Index, read by the PropertyState strategy and by
    /// checked-out checks.
    /// </summary>
    private readonly IPropertiesStateTracker _statusTracker;
    protected ModelState _modelState;

    /// <summary>
    /// Both instances come from the factory, and the given state is stored without passing through
    /// the SetModelStatus checks.
    /// </summary>
    protected StatefulModel(
        ICompositeModelAccessor<TModel> compositeModelAccessor,
        IModelFactory<TModel> modelFactory,
        ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    {
        _compositeModelAccessor = compositeModelAccessor;
        _modelFactory = modelFactory;
        _accessor = modelFactory.GetAccessor();
        ChangeTrackingStrategy = changeTrackingStrategy;

        _propertyCount = _accessor.ModelMeta.PropertyCount;
        _statusTracker = new PropertiesStateTracker(_propertyCount);
        _originalModel = modelFactory.Create();
        _currentModel = modelFactory.Create();
        _modelState = modelState;
    }

    /// <summary>
    /// Takes the given original and current pair as it is and always starts as Modified, whatever
    /// the pair contains.
    /// </summary>
    protected StatefulModel(
        ICompositeModelAccessor<TModel>? compositeModelAccessor,
        TModel originalModel, TModel currentModel, ChangeTrackingStrategy changeTrackingStrategy)
    {
        _compositeModelAccessor = compositeModelAccessor;
        _modelFactory = compositeModelAccessor.ModelFactory;
        _accessor = _modelFactory.GetAccessor();
        ChangeTrackingStrategy = changeTrackingStrategy;

        _propertyCount = _accessor.ModelMeta.PropertyCount;
        _statusTracker = new PropertiesStateTracker(_propertyCount);
        _originalModel = originalModel;
        _currentModel = currentModel;
        _modelState = ModelState.Modified;
    }

    /// <summary>
    /// Builds through the factory constructor, then stores the composite accessor that constructor
    /// leaves null.
    /// </summary>
    protected StatefulModel(
        ICompositeModelAccessor<TModel> compositeModelAccessor,
        TModel model, ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
        : this(compositeModelAccessor.ModelFactory, model, modelState, changeTrackingStrategy)
    {
        _compositeModelAccessor = compositeModelAccessor;
    }

    protected StatefulModel(
        IModelFactory<TModel> modelFactory, TModel model,
        ModelState modelState, ChangeTrackingStrategy changeTrackingStrategy)
    {
        _modelFactory = modelFactory;
        _accessor = modelFactory.GetAccessor();
        ChangeTrackingStrategy = changeTrackingStrategy;
        // For New and NewModified the baseline is a fresh factory instance, so any value that
        // differs from a new instance counts as changed. Other states use a clone as the baseline,
        // so nothing differs yet.
        if (modelState == ModelState.New || modelState == ModelState.NewModified)
        {
            _originalModel = modelFactory.Create();
        }
        else
        {
            _originalModel = _accessor.Clone(model);
        }

        _currentModel = model;
        _modelState = modelState;
        _propertyCount = _accessor.ModelMeta.PropertyCount;
        // The tracker must exist before the marking below, which writes into it.
        _statusTracker = new PropertiesStateTracker(_propertyCount);

        if (modelState == ModelState.NewModified)
        {
            // Copies the snapshot differences into the flags so the PropertyState strategy sees
            // them too; for example, a new model with only Name changed from its fresh value gets
            // only Name's flag.
            MarkModifiedPropertiesModified();
        }
    }

    protected virtual bool IsValueEqual(IPropertyMeta property)
    {
        return ModelHelper.IsValueEquals(GetOriginalValue(property.Name), GetCurrentValue(property.Name));
    }

    protected virtual bool AnyValueChanged(bool onlyCheckKeyProperty = false)
    {
        var modelMeta = _accessor.ModelMeta;
        // Only updatable properties are compared, and with onlyCheckKeyProperty only the key ones
        // among them; a single difference is enough to return true.
        var query = onlyCheckKeyProperty
            ? modelMeta.UpdatableProperties.Where(m => m.IsKey)
            : modelMeta.UpdatableProperties;
        return query.Any(x => !IsValueEqual(x));
    }

    public bool CheckedOut { get; set; }
    public object Current => _currentModel!;
    public ChangeTrackingStrategy ChangeTrackingStrategy { get; private set; }
    public object Original => _originalModel!;

    public ModelState ModelState
    {
        get => _modelState;
        set
        {
            // SetModelStatus either applies the transition, possibly storing a different state, or
            // rejects it, and a rejection throws here.
            if (!SetModelStatus(value))
            {
                throw new InvalidOperationException("Cannot set ModeSate to " + value);
            }
        }
    }

    public ModelState LatestModelState
    {
        get
        {
            // A checked-out model is re-evaluated from its values: NotModified or NotTracked
            // becomes Modified, and New becomes NewModified, when any updatable value differs.
            // Every other state is returned as stored, and the flags are not read here.
            if (CheckedOut)
            {
                if (ModelState == ModelState.NotModified || ModelState == ModelState.NotTracked)
                {
                    return this.AnyValueChanged() == false ? ModelState : ModelState.Modified;
                }

                if (ModelState == ModelState.New)
                {
                    return AnyValueChanged() == false ? ModelState : ModelState.NewModified;
                }

                return ModelState;
            }

            if (ModelState == ModelState.Deleted)
            {
                return ModelState.Deleted;
            }

            // Example: a stored NotModified model under Snapshot whose Name differs reports
            // Modified. With no differences the call falls to the last return and reports
            // NotModified, even when the stored state is Modified.
            if (ChangeTrackingStrategy == ChangeTrackingStrategy.Snapshot &&
                AnyValueChanged())
            {
                return (ModelState != ModelState.New && ModelState != ModelState.NewModified)
                    ? ModelState.Modified
                    : ModelState.NewModified;
            }

            if (ChangeTrackingStrategy == ChangeTrackingStrategy.PropertyState)
            {
                // PropertyState returns the stored state without looking at values or flags.
                return ModelState;
            }

            // Any other strategy never reports Modified on its own; New and NewModified are kept.
            return (ModelState == ModelState.New || ModelState == ModelState.NewModified)
                ? ModelState
                : ModelState.NotModified;
        }
    }

    /// <summary>
    /// By default this writes the value into the current model by name, the same as
    /// SetCurrentValue.
    /// </summary>
    public virtual void SetIdentityValue(string name, object? value)
    {
        SetCurrentValue(name, value);
    }

    public void SetCurrentValue(int index, object? value)
    {
        _accessor.SetValue(_currentModel, index, value);
    }

    public void SetCurrentValue(string name, object? value)
    {
        _accessor.SetValue(_currentModel, name, value);
    }

    public object? GetOriginalValue(int index)
    {
        return _accessor.GetValue(_originalModel, index);
    }

    public virtual object? GetOriginalValue(string name)
    {
        return _accessor.GetValue(_originalModel, name);
    }

    public object? GetOriginalValue(Func<object, object?> selector)
    {
        return selector(_originalModel!);
    }

    public object? GetCurrentValue(int index)
    {
        return _accessor.GetValue(_currentModel, index);
    }

    public virtual object? GetCurrentValue(string name)
    {
        return _accessor.GetValue(_currentModel, name);
    }

    public bool IsValueModified(IPropertyMeta property)
    {
        // Checked out: a property counts as modified when its values differ or its flag is set.
        if (CheckedOut)
        {
            return !IsValueEqual(property) ||
                   _statusTracker.IsModified(property.Index);
        }

        // Not checked out: Snapshot compares values only, PropertyState reads the flag only, and
        // any other strategy returns false.
        return (ChangeTrackingStrategy == ChangeTrackingStrategy.Snapshot && !IsValueEqual(property)) ||
               (ChangeTrackingStrategy == ChangeTrackingStrategy.PropertyState &&
                _statusTracker.IsModified(property.Index));
    }

    public PropertyState GetPropertyState(int index)
    {
        // Same rules as IsValueModified, addressed by index instead of by property meta.
        if (CheckedOut)
        {
            return (IsValueEqual(index) == false || _statusTracker.IsModified(index))
                ? PropertyState.Modified
                : PropertyState.NotModified;
        }

        if (ChangeTrackingStrategy == ChangeTrackingStrategy.Snapshot)
        {
            return IsValueEqual(index) ? PropertyState.NotModified : PropertyState.Modified;
        }

        if (ChangeTrackingStrategy == ChangeTrackingStrategy.PropertyState)
        {
            return !_statusTracker.IsModified(index) ? PropertyState.NotModified : PropertyState.Modified;
        }

        return PropertyState.NotModified;
    }

    /// <summary>
    /// Only the flag changes. Under Snapshot with the model not checked out, flags are not read, so
    /// the property's reported state stays the same.
    /// </summary>
    public void SetPropertyState(int index, PropertyState propertyState)
    {
        if (propertyState == PropertyState.Modified)
        {
            _statusTracker.MarkModified(index);
        }
        else
        {
            _statusTracker.MarkNotModified(index);
        }
    }

    public bool HasModifiedProperty()
    {
        // Checked out combines value differences with flags; otherwise Snapshot uses values,
        // PropertyState uses flags, and any other strategy returns false.
        if (CheckedOut)
        {
            return AnyValueChanged() || _statusTracker.HasModified;
        }

        if (ChangeTrackingStrategy == ChangeTrackingStrategy.Snapshot)
        {
            return AnyValueChanged();
        }

        return ChangeTrackingStrategy == ChangeTrackingStrategy.PropertyState && _statusTracker.HasModified;
    }

    public bool HasModifiedKey()
    {
        // Compares key values whatever the strategy or checkout state, because flags are not read.
        return AnyValueChanged(true);
    }

    public void ResetPropertyState(PropertyState propertyState)
    {
        if (propertyState == PropertyState.Modified)
        {
            _statusTracker.MarkAllModified();
        }
        else
        {
            _statusTracker.MarkAllNotModified();
        }
    }

    /// <summary>
    /// Bypasses SetModelStatus, which rejects a move to Deleted from every other state.
    /// </summary>
    public virtual void ChangeModelStateToDelete()
    {
        _modelState = ModelState.Deleted;
    }

    public void ChangeModelStateFromDelete(ModelState modelState)
    {
        // Sets any state directly; SetModelStatus accepts only Deleted to Deleted, so this is the
        // only way out of Deleted.
        _modelState = modelState;
    }

    public virtual void PerformSetValueOperations(IEmbeddedStateTracker? embeddedStateTracker)
    {
        // Nothing runs unless the metadata is POCO metadata that lists set-value properties.
        if (_accessor.ModelMeta is IPocoModelMeta propertyMetas && propertyMetas.HasSetValueProperties)
        {
            foreach (var property in propertyMetas.SetValueProperties)
            {
                PerformSetValueOperations(property, embeddedStateTracker);
            }
        }
    }

    public virtual void ApplyDefaultValue(TModel model)
    {
        foreach (IPropertyMeta propertyMeta in _accessor.ModelMeta.Properties)
        {
            // A default is applied only to a POCO property that declares one and whose state is
            // NotModified under the current rules; a property reported as changed keeps its value.
            if (propertyMeta is not IPocoProperty property || !property.Attribute.DefaultValueDefined ||
                GetPropertyState(propertyMeta.Index) != PropertyState.NotModified)
            {
                continue;
            }

            _accessor.SetValue(model, propertyMeta.Index, property.Attribute.DefaultValue);
            // Writing the baseline as well lets snapshot comparison keep seeing the defaulted
            // property as unchanged.
            _accessor.SetValue(_originalModel, propertyMeta.Index, property.Attribute.DefaultValue);
        }
    }


    private void PerformSetValueOperations(IPocoProperty propertyMeta, IEmbeddedStateTracker? embeddedStateTracker)
    {
        if (_compositeModelAccessor == null || !propertyMeta.HasSetValueOperation)
        {
            return;
        }

        foreach (var setValueAttribute in propertyMeta.SetValueOperations)
        {
            string sourcePropertyName = setValueAttribute.Source;
            string targetPropertyName = setValueAttribute.Target;
            // A leading $ is dropped from either name, so "$Id" reads or writes the property Id.
            if (setValueAttribute.Source.StartsWith("$"))
            {
                sourcePropertyName = setValueAttribute.Source[1..];
            }

            if (setValueAttribute.Target.StartsWith("$"))
            {
                targetPropertyName = setValueAttribute.Target[1..];
            }

            // The source is always read from this model's current instance, whether or not the
            // strategy below then copies it.
            var value = GetCurrentValue(sourcePropertyName);

            // Always copies the value; AfterParentCreated only when this model is
            // NewModified, AfterParentUpdated only when it is Modified.
            if (setValueAttribute.SetValueStrategy == SetValueStrategy.Always ||
                (setValueAttribute.SetValueStrategy == SetValueStrategy.AfterParentCreated &&
                 _modelState == ModelState.NewModified) ||
                (setValueAttribute.SetValueStrategy == SetValueStrategy.AfterParentUpdated &&
                 _modelState == ModelState.Modified))
            {
                _compositeModelAccessor?.SetEmbeddedValue(embeddedStateTracker, setValueAttribute.ModelSelector,
                    _currentModel, propertyMeta, targetPropertyName, value);
            }
        }
    }

    /// <summary>
    /// Only sets flags and never clears them, and it covers every property, not just the updatable
    /// ones.
    /// </summary>
    private void MarkModifiedPropertiesModified()
    {
        foreach (IPropertyMeta propertyMeta in _accessor.ModelMeta.Properties)
        {
            if (IsValueEqual(propertyMeta) == false)
            {
                SetPropertyState(propertyMeta.Index, PropertyState.Modified);
            }
        }
    }

    private bool IsValueEqual(int index)
    {
        return ModelHelper.IsValueEquals(GetOriginalValue(index), GetCurrentValue(index));
    }


    /// <summary>
    /// Accepted moves: to the same state, always; New to NewModified or Modified; NewModified to
    /// Modified, or back to New when NotModified is asked; Modified to NotModified or NewModified,
    /// with New stored as NewModified; NotModified and NotTracked to New, NewModified or Modified.
    /// Every other request, including leaving Deleted, returns false.
    /// </summary>
    private bool SetModelStatus(ModelState modelState)
    {
        if (_modelState == modelState)
        {
            return true;
        }

        if (_modelState == ModelState.New)
        {
            if (modelState != ModelState.NewModified && modelState != ModelState.Modified)
            {
                return false;
            }

            _modelState = modelState;
            return true;
        }

        if (_modelState == ModelState.NewModified)
        {
            if (modelState == ModelState.Modified)
            {
                _modelState = ModelState.Modified;
            }
            else if (modelState == ModelState.NotModified)
            {
                // A NewModified model asked to become NotModified goes back to New, not to
                // NotModified.
                _modelState = ModelState.New;
            }
            else
            {
                return false;
            }

            return true;
        }

        if (_modelState == ModelState.Modified)
        {
            if (modelState == ModelState.New)
            {
                _modelState = ModelState.NewModified;
            }
            else if (modelState == ModelState.NewModified || modelState == ModelState.NotModified)
            {
                _modelState = modelState;
            }
            else
            {
                return false;
            }

            return true;
        }

        if (_modelState == ModelState.NotModified || _modelState == ModelState.NotTracked)
        {
            if (modelState != ModelState.New && modelState != ModelState.NewModified &&
                modelState != ModelState.Modified)
            {
                return false;
            }

            _modelState = modelState;
            return true;
        }

        return false;
    }
}
