// Stand-in for Unity's Android bridge and the payment plug-in behind it (billing, not rebuilt): the
// player's activity answers every Pay as unpaid, sending UnityMethod("支付失败") back to the scene's
// scripts as UnitySendMessage would. Only test code may put a paying activity in its place.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args)
        {
            if (methodName == "Pay")
                SendToUnity("UnityMethod", "支付失败");
        }

        /// <summary>What the Java side's UnitySendMessage does: the method on every active script that has it.</summary>
        protected static void SendToUnity(string method, string message)
        {
            foreach (var go in Engine.SceneObjects().Where(o => o.activeInHierarchy).ToList())
                go.SendMessage(method, message);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>com.unity3d.player.UnityPlayer's currentActivity.</summary>
        public static AndroidJavaObject currentActivity = new AndroidJavaObject();

        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)currentActivity;
    }
}
