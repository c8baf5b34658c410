using System;

namespace Pelnelin
{
    // How UnitySingleton<T>.Instance finds or makes the instance of T.
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class UnitySingletonAttribute : Attribute
    {
        public enum Type
        {
            ExistsInScene,
            CreateOnNewGameObject,
            LoadedFromResources
        }

        /// <summary>
        /// This matches what Instance does for a type with no attribute.
        /// </summary>
        public Type type = Type.CreateOnNewGameObject;
        // True: the instance lives only with its scene. False: an instance made by the singleton survives scene loads.
        public bool destroyOnLoad = false;
        // Resources path of the prefab (LoadedFromResources); name is used when path is empty.
        public string path = "";
        /// <summary>
        /// With both path and name empty, the type's name is the Resources path.
        /// </summary>
        public string name = "";
        // ExistsInScene: make one on a new GameObject when the scene has none.
        public bool createIfDontExist = false;

        /// <summary>
        /// All fields keep their defaults.
        /// </summary>
        public UnitySingletonAttribute()
        {
        }

        /// <summary>
        /// createIfDontExist and name can be set only as named arguments, e.g.
        /// [UnitySingleton(Type.ExistsInScene, createIfDontExist = true)].
        /// </summary>
        public UnitySingletonAttribute(Type type, bool destroyOnLoad = false, string path = "")
        {
            this.type = type;
            this.destroyOnLoad = destroyOnLoad;
            this.path = path;
        }
    }
}
