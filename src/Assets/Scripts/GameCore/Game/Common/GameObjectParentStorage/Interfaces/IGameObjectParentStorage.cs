/*
 * Declares a store of game objects addressed by string name. Objects are created and looked up by
 * name, named objects serve as parents for attached Transforms, and objects are destroyed one by
 * one or all at once.
 */
namespace ShooterEngine.GameCore.Game.Common.GameObjectParentStorage.Interfaces
{
    #region Usings

    using UnityEngine;

    #endregion

    public interface IGameObjectParentStorage
    {
        #region Public Methods

        GameObject CreateGameObject(string name);

        GameObject GetGameObject(string name);

        void AttachObject(string parentName, Transform transform);

        void DestroyObject(string name);

        void DestroyAll();

        #endregion
    }
}
