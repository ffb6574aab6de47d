using UnityEngine;

/// <summary>
/// Marks an object that is a node of the ZF3D scene.
/// </summary>
public class F3DNode : MonoBehaviour {
}
