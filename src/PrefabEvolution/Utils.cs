using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace PrefabEvolution {
    public static class Utils {
        public static T Create<T>() where T : class, new() {
            return null;
        }

        public static bool IsBuildingPlayer {
            get {
#if UNITY_EDITOR
                return BuildPipeline.isBuildingPlayer;
#else
                return false;
#endif
            }
        }

    }
}
