/*
 * Keeps this object, and the children it switches on at start, centred on the Player-tagged
 * object. When trackPlayer is set, FollowPlayer runs every physics timestep and, unless trackY is
 * set, holds the height at the player's starting value.
 */
using UnityEngine;

public class SkyboxController : MonoBehaviour {
	public bool trackPlayer = true;
	public bool trackY;
	public Vector3 offset;

	private Transform _player;
	private Transform _transform;
	private float _timestep;
	private Vector3 _playerInitialPos;

	// Use this for initialization
	void Awake() {
		_timestep = Time.fixedDeltaTime;
		_player = GameObject.FindGameObjectWithTag("Player").transform;
		_transform = transform;
		_playerInitialPos = _player.position;
	}
	void Start () {
		TurnOnChildren();
		if (trackPlayer)
			InvokeRepeating("FollowPlayer", _timestep, _timestep);
	}

	void TurnOnChildren() {
		for (int i = 0; i < _transform.childCount; i++) {
			_transform.GetChild(i).gameObject.SetActive(true);
		}
	}

	void FollowPlayer() {
		if (trackY) _transform.position = _player.position + offset;
		else _transform.position = new Vector3(_player.position.x, _playerInitialPos.y, _player.position.z) + offset;
	}
}
