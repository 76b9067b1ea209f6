/*
 * Declares how an asset, given by id, item kind and storage location, is loaded, returning a
 * TaskEnumerator of T.
 */
using UnityEngine;

namespace Lorrorio.ContentManager
{
    interface ILoader<T>
    {
        Lorrorio.Core.Generic.TaskEnumerator<T> Load(string aAssetId, Lorrorio.Unity.BuildTools.ConfiguredItem aConfiguredItem, Lorrorio.Unity.BuildTools.ConfiguredItemStorageId aConfiguredItemStorageId, int version = 0, uint crc = 0);
        /// <summary>
        /// Overload that identifies the asset version by a Unity Hash128 rather than by version
        /// number and CRC.
        /// </summary>
        Lorrorio.Core.Generic.TaskEnumerator<T> Load(string aAssetId, Lorrorio.Unity.BuildTools.ConfiguredItem aConfiguredItem, Lorrorio.Unity.BuildTools.ConfiguredItemStorageId aConfiguredItemStorageId, Hash128 aHash);
    }
}
