/*
 * Moves a camera rig that follows the runner and holds the camera as a child at a set local
 * offset. During play, LateUpdate copies the runner's x and z each frame and keeps the arm's own
 * height. The offset setters record the offset they apply, so StopShaking can put the camera back
 * after it has been displaced.
 */
using UnityEngine;

public class CameraArm : MonoBehaviour
{
	public static CameraArm instance;
	public Transform cameraTransform;
	public Vector3 menuOffset = new Vector3(0, 2, -6);
	public Vector3 gameOffset = new Vector3(0, 3, -5);
	private Vector3 currentOffset;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		// LateUpdate runs after the player's Update has moved the runner, so the arm follows this
		// frame's position.
		if (GameHud.GetInstance.startGame)
		{
			Vector3 runner = PlayerController.GetInstance.transform.position;
			transform.position = new Vector3(runner.x, transform.position.y, runner.z);
		}
	}

	public void SetCameraPositionRotation()
	{
		transform.position = PlayerController.GetInstance.transform.position;
		transform.rotation = Quaternion.identity;
	}

	public void ResetCamera()
	{
		cameraTransform.parent = transform;
		cameraTransform.localRotation = Quaternion.identity;
	}

	public void SetMainMenuOffsets()
	{
		SetOffset(menuOffset);
	}

	public void SetInitialCameraPos()
	{
		SetOffset(gameOffset);
	}

	/// <summary>
	/// Restores the offset from the most recent SetMainMenuOffsets or SetInitialCameraPos call.
	/// Before either is called, this is the zero vector.
	/// </summary>
	public void StopShaking()
	{
		cameraTransform.localPosition = currentOffset;
	}

	/// <summary>
	/// Every offset change goes through here so that currentOffset and the camera stay in step.
	/// </summary>
	private void SetOffset(Vector3 offset)
	{
		currentOffset = offset;
		cameraTransform.localPosition = offset;
	}
}
