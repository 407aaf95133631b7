using UnityEngine;

public class CubeRotator : MonoBehaviour {
    private Transform cube;

    //Spin speed
    public float speed = 15;

    //Rotation toggle
    private bool shouldRotate = true;

    // Use this for initialization
    void Start() {
        cube = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update() {
        // update the rotation
        if (shouldRotate)
            cube.Rotate(Vector3.forward, Time.deltaTime * speed);
    }

    // Toggle pause rototation
    public void togglePauseRotation() {
        Debug.Log("toggle pause");
        shouldRotate = !shouldRotate;
    }

}
