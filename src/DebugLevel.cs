/*
 * Draws fixed-size layout boxes in the Scene view, all centred vertically on this object's
 * position, whenever show is true.
 */
using UnityEngine;

public class DebugLevel : MonoBehaviour {
    public bool show = true;
    void Start() {
    }
    void Update() {
    }
    protected virtual void OnDrawGizmos() {
        if(!show) {
            return;
        }
        Gizmos.color = new Color(0.5f, 1, 0.5f, 1);
        Gizmos.DrawWireCube(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), new Vector3(12.8f, 9.6f));
        
        Gizmos.color = new Color(1, 0.5f, 0.5f, 1);
        Gizmos.DrawWireCube(new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), new Vector3(12.8f, 7.2f));
        Gizmos.color = new Color(0.3f, 0.3f, 0.9f, 0.5f);
        // The 5.45 offset plus half width 0.95 puts this strip's left edge at x−6.4, flush with
        // the 12.8-wide boxes, and its right edge at x−4.5.
        Gizmos.DrawCube(new Vector3(this.transform.position.x-5.45f, this.transform.position.y, this.transform.position.z), new Vector3(1.9f, 9.6f));
        Gizmos.color = new Color(1, 0.2f, 0.2f, 0.5f);
        // Spans x−4.155 to x+6.075, just right of the strip and inside the wider boxes.
        Gizmos.DrawWireCube(new Vector3(this.transform.position.x + 0.96f, this.transform.position.y, this.transform.position.z), new Vector3(10.23f, 7.03f));
    }
}
