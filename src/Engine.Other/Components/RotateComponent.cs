using UnityEngine;

namespace Unity.Components
{
	public class RotateComponent : MonoBehaviour
	{
		[SerializeField] private Vector3 _rotateAxis;
		
		// Update is called once per frame
		private void Update ()
		{
			transform.Rotate(_rotateAxis * Time.deltaTime);
		}
	}
}
