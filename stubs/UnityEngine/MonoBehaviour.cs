// Stand-in for the Unity engine: MonoBehaviour's invokes, timed on the stand-in's game clock (Engine).
namespace UnityEngine {
	public class MonoBehaviour : Component {
		internal bool started = false;

		public void Invoke (string methodName, float time){
			Engine.schedule (this, methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate){
			Engine.schedule (this, methodName, time, repeatRate);
		}

		public void CancelInvoke (){
			Engine.cancel (this, null);
		}

		public void CancelInvoke (string methodName){
			Engine.cancel (this, methodName);
		}
	}
}
