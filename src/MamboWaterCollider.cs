/*
 * Tracks whether this object is touching a trigger tagged "Water". On entry it plays an optional
 * landing effect and sound, at most once every 0.5 s and only while not moving up. Entering any
 * water trigger sets onWater, and leaving one clears it.
 */
using UnityEngine;

public class MamboWaterCollider : MonoBehaviour {

    public Rigidbody2D rigidBody;
    public Transform sfxLanding;
    public AudioClip audioClipLanding;

    bool _onWater;

    public bool onWater {
        get {
            return _onWater;
        }
    }

    float _lastLanding;

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.gameObject.tag.Equals("Water")) {
            // Landing feedback only happens while falling or level, so rising out through a water
            // trigger stays silent.
            if (rigidBody.velocity.y <= 0f) {
                // This throttle allows at most one landing effect every 0.5 s of game time,
                // however many enter events arrive.
                if (Time.time - _lastLanding > 0.5f) {
                    if (sfxLanding != null) {
                        Water2D water2D = Water2D.GetWater2D();
                        // The effect is placed at the water surface height at this object's x, not
                        // at the object's own y.
                        float waterHeight = water2D.GetHeight(transform.position.x);

                        Transform sfxLandingInstance = Instantiate(sfxLanding);
                        sfxLandingInstance.transform.position = new Vector3(transform.position.x, waterHeight, 0f);
                    }

                    if (audioClipLanding != null) {
                        AudioManager.instance.gameSource.PlayOneShot(audioClipLanding);
                    }

                    _lastLanding = Time.time;
                }
            }

            // This is set on every water entry, even when the landing effect was skipped.
            _onWater = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.gameObject.tag.Equals("Water")) {
            _onWater = false;
        }
    }
}
