// Stand-ins for the outside packages the scripts use: TextMeshPro (TMPro), Firebase Analytics,
// Lean Touch (with the project's _PinchTwistKey), Unity's standard image-effect base class and an
// interstitial ad service that has no ad to show. Written from the scripts' calls; effects are
// printed.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Debug.Log("analytics " + name + ": " + parameterName + " = " + parameterValue);
    }
}

namespace Lean.Touch
{
    public class LeanFinger { }

    public interface IDroppable
    {
        void OnDrop(GameObject droppedGameObject, LeanFinger finger);
    }

    public class LeanTouch : MonoBehaviour
    {
        public bool _PinchTwistKey;
    }

    public abstract class LeanSelectableBehaviour : MonoBehaviour
    {
        protected virtual void OnSelect(LeanFinger finger) { }
        protected virtual void OnDeselect() { }

        /// <summary>Called by the host when a finger goes down on the object and when it lifts.</summary>
        public void Select(LeanFinger finger) => OnSelect(finger);
        public void Deselect() => OnDeselect();
    }
}

namespace UnityStandardAssets.ImageEffects
{
    public class ImageEffectBase : MonoBehaviour
    {
        Material effectMaterial;
        protected Material material => effectMaterial ??= new Material();
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static void Show() => Debug.Log("ads: no interstitial ad to show");
    }
}
