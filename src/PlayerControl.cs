/*
 * Drives a spider that walks back and forth, jumps while the button is held, clings to the surface
 * above when pressed in mid-air, and climbs a level by reaching that surface with the button held.
 * Update reads input unless dead, then integrates a hand-kept velocity with gravity whose sign
 * flips while inverted, clamps against m_surface and the side limits of ±2, and aims the silk
 * line. m_surface is the shared height everything lands on: clinging raises it by 1.55, a level-up
 * by a further 0.45, and death moves it below the floor. Static events tell listeners about
 * walking, walking on top, level-ups and death.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

	public delegate void EventHandler();
	public static event EventHandler OnPlayerDied;
	public static event EventHandler OnLevelUP;
	public static event EventHandler OnWalkTop;
	public static event EventHandler OnWalk;

	enum state {idle, walking, jumping};
	state m_state;

	Transform m_transform;
	Rigidbody2D m_rigidbody;
	Vector2 m_velocity;
	Vector2 m_position;
	Vector2 m_scale;
	float m_surface;
	bool m_playerDied, m_inverted, m_levelTransition;
	float m_silkX;
	/// <summary>
	/// Kept in step with the sign of m_velocity.x, so each side check flips only once per crossing.
	/// </summary>
	int m_direction = -1;
	bool m_onGround = true;
	const float LONG_JUMP = 6.5f, SHORT_JUMP = 2.5f, SPEED = 2.5f, GRAVITY=18;

	[SerializeField] LineRenderer silk;
	[SerializeField] Animator m_animatior;
	[SerializeField] CircleCollider2D m_collider;
	[SerializeField] GameObject m_spider;
	[SerializeField] GameObject eye1, eye2;
	[SerializeField] Transform m_bottom;

	void Awake () {
		m_transform = transform;
		m_rigidbody = m_transform.rigidbody2D;
		// Starts moving left at SPEED, matching the initial m_direction of -1.
		m_velocity = new Vector2(-1 * SPEED, 0);
		m_position = m_transform.position;
		m_scale = m_transform.localScale;
	}

	void Start() {
		// Start Music
		if (AudioManager.Instance != null) {
			AudioManager.Instance.PlayLoopGame (AudioClips.Clip.Move);
		}
	}

	/// <summary>
	/// Movement and silk keep running after death so the body can fall to the lowered surface.
	/// </summary>
	void Update () {
		if (!m_playerDied) {
			InputControl();
		}
		MoveControl();
		SilkControl();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.CompareTag("Enemy")) {
			Die(other.transform.position);
		}
	}

	void InputControl () {
		if (Input.GetMouseButtonDown (0)) {
			// Both checks run on one press, so clinging in mid-air also fires the silk in the same
			// frame.
			if (!m_onGround && !m_inverted) {
				StickToTop();
			}
			if (m_inverted && !silk.enabled) {
				ReleaseSilk();
			}
		}
		// GetMouseButton is true every frame while held, so a held button jumps again as soon as
		// the spider lands.
		if (Input.GetMouseButton (0) && m_onGround) {
			Jump ();
		}
		// Releasing early caps the speed away from the surface at SPEED; e.g. an upright jump at
		// 6.5 released at once drops to 2.5, giving a short hop.
		if (Input.GetMouseButtonUp (0)) {
			if (m_inverted) {
				if (m_velocity.y < -1 * SPEED) {
					m_velocity.y = -1 * SPEED;
				}
			} else if (m_velocity.y > SPEED) {
				m_velocity.y = SPEED;
			}
		}
	}

	void Jump () {
		// Phase the music
		if (AudioManager.Instance != null) {
			AudioManager.Instance.StopLoopGame(AudioClips.Clip.Move);
		}
		if (m_inverted) {
			if (AudioManager.Instance != null) {
				AudioManager.Instance.PlayOne(AudioClips.Clip.Swing);
			}
			// While inverted, away from the surface means negative y, so this hop goes downward at
			// 6.
			m_velocity.y = -6f;
		} else {
			if (AudioManager.Instance != null) {
				AudioManager.Instance.PlayOne(AudioClips.Clip.Jump);
			}
			m_velocity.y = LONG_JUMP;
		}
				
		m_state = state.jumping;
		m_onGround = false;
		m_animatior.SetTrigger("Jump");
		m_animatior.SetBool("Walking", false);
	}

	void Walk() {
		m_position.y = m_surface;
		m_velocity.y = 0;
		if (m_state != state.walking) {
			// Phase the music
			if (AudioManager.Instance != null) {
				AudioManager.Instance.PlayOne(AudioClips.Clip.Land);
				AudioManager.Instance.PlayLoopGame (AudioClips.Clip.Move);
			}

			m_state = state.walking;
			m_onGround = true;
			silk.enabled = false;
			m_animatior.SetBool("Walking", true);
		}
	}

	void MoveControl () {
		if (m_inverted) {
			// Gravity always pulls toward m_surface: downward when upright, upward when inverted.
			m_velocity.y += GRAVITY * Time.deltaTime;
		}else {
			m_velocity.y -= GRAVITY * Time.deltaTime;
		}
		m_position += m_velocity * Time.deltaTime;
		VerticalMovementConstraint();
		HorizontalMovementConstraint();
		m_transform.position = new Vector3 (m_position.x, m_position.y, -3);
	}

	void VerticalMovementConstraint() {
		if (m_inverted) {
			if (m_position.y > m_surface - 0.5f) {
				m_animatior.SetTrigger("Fall");
			}
			// Touching the surface above with the button held counts as a level-up;
			// m_levelTransition makes the next touch land and turn the spider upright instead of
			// scoring again.
			if (m_position.y > m_surface - 0.01f) {
				if (!m_levelTransition && Input.GetMouseButton(0)) {
					m_levelTransition = true;
					LevelUP();
				}else {
					if (OnWalkTop != null) {
						OnWalkTop();
					}
					
					Walk();
					if (m_levelTransition) {
						m_levelTransition = false;
						m_animatior.SetBool("inverted", false);
						m_inverted = false;
						m_transform.localScale = new Vector2 (m_transform.localScale.x, m_scale.y);
					}
				}
			}
		}else {
			// Near the top of an upright jump, with vertical speed within ±0.25, the fall
			// animation starts.
			if (m_velocity.y < 0.25f && m_velocity.y > -0.25f) {
				m_animatior.SetTrigger("Fall");
			}
			if (m_position.y < m_surface + 0.01f) {
				// A dead body reaching the lowered surface hides the sprite and disables this
				// component, so Update stops.
				if (m_playerDied) {
					m_spider.SetActive(false);
					enabled = false;
				}else {
					if (OnWalk != null) {
						OnWalk();
					}
					Walk();
				}
			}
		}		
	}

	void HorizontalMovementConstraint () {
		// At the side limits of ±2 the horizontal speed reverses and the sprite is mirrored on x.
		if (m_position.x > 2 && m_direction > 0) {
			m_velocity.x *= -1;
			m_direction = -1;
			m_transform.localScale = new Vector2 (m_scale.x, m_transform.localScale.y);
		}
		if (m_position.x < -2 && m_direction < 0) {
			m_velocity.x *= -1;
			m_direction = 1;
			m_transform.localScale = new Vector2 (-m_scale.x, m_transform.localScale.y);
		}
	}

	void LevelUP() {
		// Do a sound!
		if (AudioManager.Instance != null) {
			AudioManager.Instance.PlayOne(AudioClips.Clip.LevelUp);
		}
		if (OnLevelUP != null) {
			OnLevelUP();
		}

		m_surface += 0.45f;	
		DataManager.m_score ++; 
	}

	void SilkControl () {
		if (silk.enabled) {
			// Turns the spider toward the silk anchor; atan2 of the offset minus 90 degrees gives
			// no rotation when the anchor is straight above.
			Vector3 differenceVec = new Vector3(m_silkX, m_surface + 0.2f, -3) -  m_transform.position;
			float rot_z = Mathf.Atan2(differenceVec.y, differenceVec.x) * Mathf.Rad2Deg;
			m_transform.rotation =  Quaternion.Euler(0,0,rot_z -90);
			silk.SetPosition(1, new Vector3(m_transform.position.x, m_transform.position.y, -2));
		}
		else if (m_transform.rotation !=  Quaternion.Euler(0,0,0)) {
			m_transform.rotation =  Quaternion.Euler(0,0,0);
		}
	}

	void ReleaseSilk() {
		// Speed away from the surface is capped at 2 when the silk is fired.
		if (m_velocity.y < -2f) {
			m_velocity.y = -2f;
		}
		silk.enabled = true;
		// The anchor sits 0.7 ahead in the facing direction, mirrored back inside ±2; e.g. x 1.6
		// facing right gives 2.3, reflected to 1.7.
		m_silkX = m_rigidbody.position.x + m_direction * 0.7f;
		if (m_silkX > 2) {
			m_silkX = 2 - (m_silkX - 2);
		}
		if (m_silkX < -2) {
			m_silkX = - 2 - (m_silkX + 2);
		}
		silk.SetPosition(0, new Vector3(m_silkX, m_surface + 0.2f, -2));
		// Mirrors the sprite vertically while hanging from the silk.
		m_transform.localScale = new Vector2 (m_transform.localScale.x, -m_scale.y);
	}

	void StickToTop() {
		// Do a Sound!
		if (AudioManager.Instance != null) {
			AudioManager.Instance.PlayOne(AudioClips.Clip.Hang);
		}
		m_animatior.SetTrigger("Hang");
		m_animatior.SetBool("inverted", true);
		m_inverted = true;
		// The surface above is taken as 1.55 over the current one; a later level-up adds 0.45
		// more.
		m_surface += 1.55f;
	}

	void Die (Vector3 obstaclePosition) {
		SilkControl();

		// Stop Music
		if (AudioManager.Instance != null) {
			AudioManager.Instance.StopLoopGame(AudioClips.Clip.Move);
			AudioManager.Instance.PlayOne(AudioClips.Clip.Die);
		}
		// Event Over
		if (OnPlayerDied != null) {
			OnPlayerDied();
		}
		m_playerDied = true;
		m_collider.enabled = false;
		m_inverted = false;
		silk.enabled = false;
		eye1.SetActive(false);
		eye2.SetActive(false);
		m_transform.localScale = new Vector2 (m_transform.localScale.x, -m_scale.y);
		m_animatior.SetTrigger("Died");
		// Gravity is upright again, so the body first rises at SPEED, and it moves away from the
		// obstacle: an obstacle to the right sends it left.
		m_velocity.y = SPEED;
		if (obstaclePosition.x > (m_rigidbody.position.x)) {
			if (m_direction == 1) {
				m_velocity.x *= -1;
			}
			m_direction = -1;
		}else {
			if (m_direction == -1) {
				m_velocity.x *= -1;
			}
			m_direction = 1;
		}
		GameObject floor = GameObject.FindGameObjectWithTag("Floor");
		// The surface is set 6 below the floor object, so the body falls past the floor before
		// stopping.
		m_surface = floor.transform.position.y - 6;
		m_bottom.position = floor.transform.position;
	}
}
