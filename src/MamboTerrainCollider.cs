/*
 * Tracks contact with colliders tagged Terrain and plays a landing effect and sound on touching
 * down while not rising, at most once per half second. onFloor is set on any terrain entry and
 * cleared on any terrain exit.
 */
using UnityEngine;

/// <summary>
/// Tracks overlap with terrain triggers and plays landing effects when touching down.
/// </summary>
public class MamboTerrainCollider : MonoBehaviour {

    public Rigidbody2D rigidBody;
    public Transform sfxLanding;
    public AudioClip audioClipLanding;

    bool _onFloor;

    public bool onFloor {
        get {
            return _onFloor;
        }
    }

    float _lastLanding;

    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.gameObject.tag.Equals("Terrain")) {
            if (rigidBody.velocity.y <= 0f) {
                // _lastLanding starts at 0, so no landing effect or sound plays during the first
                // half second of play.
                if (Time.time - _lastLanding > 0.5f) {
                    if (sfxLanding != null) {
                        Terrain2D terrain = Terrain2D.GetTerrain2D();
                        // The effect is placed on the terrain surface below, not at this object's
                        // height.
                        float terrainHeight = terrain.GetHeight(transform.position.x);

                        Transform sfxLandingInstance = Instantiate(sfxLanding);
                        sfxLandingInstance.transform.position = new Vector3(transform.position.x, terrainHeight, 0f);
                    }

                    if (audioClipLanding != null) {
                        AudioManager.instance.gameSource.PlayOneShot(audioClipLanding);
                    }

                    _lastLanding = Time.time;
                }
            }

            _onFloor = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.gameObject.tag.Equals("Terrain")) {
            _onFloor = false;
        }
    }
}
