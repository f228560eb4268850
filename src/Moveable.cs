/*
 * Moves a body side to side in FixedUpdate using its own tracked position, which starts at a
 * random x in -1.9 to 1.9 at the body's height. Each step advances x by speed per second in the
 * current direction and optionally bobs y along a sine. Past ±2 it reverses and calls Turn.
 * Subclasses override SetupAudio to attach a looping clip.
 */
using UnityEngine;

public class Moveable : MonoBehaviour
{
    public bool sinusoidal = false;
    public float m_speed;

    protected Transform m_transform;
    protected Rigidbody2D m_rigidbody;

    private Vector2 m_position;
    protected int m_direction = 1;

    void Awake()
    {
        m_transform = transform;
        m_rigidbody = m_transform.rigidbody2D;
    }

    void Start()
    {
        m_position = new Vector2(Random.Range(-1.9f, 1.9f), m_rigidbody.position.y);
        SetupAudio();
    }

    void FixedUpdate()
    {
        Move();
    }

	protected virtual void SetupAudio (){}

	protected void PlaySound (AudioClip clip)
	{
		AudioSource audio = gameObject.AddComponent<AudioSource>();
        audio.loop = true;
        audio.clip = clip;
        audio.maxDistance = 5F;
        audio.minDistance = 1f;
        audio.rolloffMode = AudioRolloffMode.Linear;
        // Pitch scales with speed, so speed 4.1 plays at normal pitch and 2.05 at half.
        audio.pitch = m_speed / 4.1f;
        audio.Play();
	}

	protected virtual void Turn()
	{
		m_transform.localScale = new Vector3(-1 * m_transform.localScale.x, m_transform.localScale.y, m_transform.localScale.z);
    }

    void Move()
    {
        m_position.x += Time.deltaTime * m_speed * m_direction;

        if (sinusoidal)
        {
            m_position.y += Mathf.Sin(10 * Time.time) * Time.deltaTime * 0.5f;
        }

        // Checking the direction as well prevents a second reversal while x is still beyond the
        // edge.
        if (m_position.x > 2 && m_direction > 0)
        {
            m_direction = -1;
			Turn();
        }			

        if (m_position.x < -2 && m_direction < 0)
        {
            m_direction = 1;			
			Turn();
        }			

        m_rigidbody.MovePosition(m_position);
    }
}
