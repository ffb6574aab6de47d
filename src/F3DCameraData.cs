using UnityEngine;


/// <summary>
/// Camera structure. For more camera properties goto Unity UnityEngine Camera and read the camera API document.
/// </summary>

public class F3DCameraData
{

    public Camera camera;
    public string camName;
	public float fov;
	public float nearclip;
	public float farclip;
	public Matrix4x4 transform;
    public F3DNode cameraNode;
	
	public void initialize(GameObject camObject)
	{

        // The object must carry a Camera component, or reading its fields throws; cameraNode may
        // be null.
        camera = camObject.GetComponent<Camera>();
        cameraNode = camObject.GetComponent<F3DNode>();
        camName = camObject.name;
        fov = camera.fieldOfView;
        nearclip = camera.nearClipPlane;
        farclip = camera.farClipPlane;
        transform = camObject.transform.localToWorldMatrix;

    }
}
