/// <summary>
/// Called when a property of a raltavioGameObjectBase changes: the object, the property's name, its new value and
/// the value it had before (null where the caller gives none).
/// </summary>
public delegate void DelPropertyChanged(raltavioGameObjectBase InGameObject, string InPropertyName, object InValue, object InOldValue);
