/*
 * Task data asset that carries an Inspector-editable list of named values of mixed types. Each
 * entry derives from BaseValue, which stores a name, and GenericValue<T> adds one typed value. The
 * list is marked SerializeReference, so it stores each entry by reference together with its
 * concrete type, and one list can hold a float entry next to a texture or table-of-contents entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Task System/New Generic Task Value")]
public class GenericTaskValue : TaskData
{
    public interface IValue
    {
        string NameOfTaskItem { get; set; }
    }

    [Serializable]
    public abstract class BaseValue: IValue
    {
        [SerializeField]protected string _nameOfTaskItem;

        public string NameOfTaskItem
        {
            get { return _nameOfTaskItem; }
            set { _nameOfTaskItem = value; }
        }
    }

    [Serializable]
    public abstract class GenericValue<T> : BaseValue
    {
        public T value;
    }

    /// <summary>
    /// Each concrete subclass fixes T to one type, which gives the serializer a concrete entry type
    /// to create and save in the list.
    /// </summary>
    [Serializable]
    public class TextureValue : GenericValue<Texture2D> { }
    [Serializable]
    public class ColorValue : GenericValue<Color> { }
    [Serializable]
    public class FloatValue : GenericValue<float> { }
    [Serializable]
    public class IntValue : GenericValue<int> { }
    [Serializable]
    public class SpriteValue : GenericValue<Sprite> { }
    [Serializable]
    public class VectorValue : GenericValue<Vector4> { }
    [Serializable]
    public class BooleanValue : GenericValue<bool> { }
    [Serializable]
    public class GameObjectValue : GenericValue<GameObject> { }
    [Serializable]
    public class TableOfContentStingValue : GenericValue<TableOfContentStringData> { }


    /// <summary>
    /// Without SerializeReference, Unity would serialize the elements only as BaseValue, and the
    /// subclass fields would not be kept.
    /// </summary>
    [SerializeReference]
    public List<BaseValue> values = new List<BaseValue>();
}
