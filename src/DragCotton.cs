/*
 * Each frame moves obj to the world point under the mouse, offset in depth by ten times the
 * camera's forward vector.
 */
using UnityEngine;

public class DragCotton : MonoBehaviour
{
	[SerializeField] GameObject obj;
	[SerializeField] Camera _camera;

	void Update(){
		//マウスのスクリーン座標をワールド座標に変換する。
		Vector3 screenToWorld = _camera.ScreenToWorldPoint(Input.mousePosition + _camera.transform.forward * 10f);
		//画像の座標にセット
		obj.transform.position = screenToWorld;

	}
}
