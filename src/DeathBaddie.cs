/*
 * A cat hazard whose animation instance is created in Awake under m_animParent. Update plays a
 * scare animation once the cat comes into camera view; after KillPug, it moves the cat in an arc
 * onto the pug over 0.75 seconds and then ends the game. Contact is ignored while a buddy named
 * Boy or Eraser is alive. The CancelGameOverEvent subscription made in Start is removed only in
 * Exit, which BaddieManager calls before destroying a baddie.
 */
using UnityEngine;
using QuameVio.Anim;

public class DeathBaddie : Baddie
{
	[SerializeField] private TTAnim m_catAnimPrefab;
    [SerializeField] private Transform m_animParent;

    private Anim catAnim
    {
        get;
        set;
    }

    private bool m_hasBeenScared;
	private bool m_hasBeenHit;
	private bool m_fighting;
	private float m_timeToEndGame;

	private float m_jumpStartTime;
	private Vector3 m_jumpStartPosition;

	private Pug m_pug;

    public void KillPug(Pug pug)
    {
		// Guard so overlapping triggers start only one jump.
		if (m_hasBeenHit)
		{
			return;
		}

		m_pug = pug;
        pug.KittyFight();
        catAnim.Play(Clips.Attack);
		// The jump and fight window lasts 0.75 s from this moment.
		m_timeToEndGame = Time.time + 0.75f;

		m_jumpStartPosition = catAnim.transform.position;
		m_jumpStartTime = Time.time;

		TheVoid theVoid = FindObjectOfType(typeof(TheVoid)) as TheVoid;
		theVoid.ResetOffScreen();

		// Disabled so the pug cannot trigger the cat again during the jump.
		GetComponent<Collider>().enabled = false;

		m_hasBeenHit = true;
    }

	void Awake()
	{
        catAnim = Instantiate(m_catAnimPrefab);
        catAnim.transform.parent = m_animParent;
        catAnim.transform.localPosition = Vector3.zero;
        catAnim.transform.localScale = Vector3.one;
    }

	void Start()
	{
		GameplayManager.instance.CancelGameOverEvent += OnGameOverCanceled;

		// Takes the pug up front so Update can compare positions before any contact.
		m_pug = GameplayManager.instance.pug;

        catAnim.Play(Clips.Idle);
	}

    void OnTriggerEnter(Collider info)
    {
        Pug pug = info.gameObject.GetComponent<Pug>();

        if (pug == null)
        {
            return;
        }

        if (GameplayManager.instance.buddyManager != null && (GameplayManager.instance.buddyManager.IsBuddyAlive("Boy")
        || GameplayManager.instance.buddyManager.IsBuddyAlive("Eraser")))
        {
            return;
        }

        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.CAT_ATTACK);
        ServiceLocator.Get.GetService<PugRunAchievementService>().PugHitCat();
        KillPug(pug);
    }

	void Update()
	{
		if(!m_hasBeenHit && m_pug != null)
		{
			// While the cat is unhit and more than half its rendered width behind the pug, the pug
			// has passed it and nothing else runs.
			if(transform.position.x < (m_pug.transform.position.x - catAnim.transform.GetComponent<Renderer>().bounds.extents.x))
			{
				return;
			}
		}

		if (!m_hasBeenScared && !m_hasBeenHit)
		{
            // The scare fires once the cat is within one full rendered width past the right edge
            // and vertically inside the view, inset by half its height.
            if (transform.position.x < (PugCamera.rightEdge + catAnim.transform.GetComponent<Renderer>().bounds.size.x))
            {
                if (transform.position.y < (PugCamera.topEdge - catAnim.transform.GetComponent<Renderer>().bounds.extents.y))
                {
                    if (transform.position.y > (PugCamera.bottomEdge + catAnim.transform.GetComponent<Renderer>().bounds.extents.y))
                    {
                        catAnim.Play(Clips.ScareStart);
                        catAnim.Queue(Clips.ScareLoop);
                        m_hasBeenScared = true;
                        ServiceLocator.Get.GetService<AudioService>().PlaySound(AudioSingletonEnum.CAT_SPAWN);
                    }
                }
            }
		}
		else if (m_hasBeenHit && (Time.time <= m_timeToEndGame))
		{
			JumpOnPug();

			// The fight effect starts at the jump's midpoint: with the jump starting at t and
			// ending at t + 0.75, that is t + 0.375.
			if(!m_fighting && Time.time > (m_timeToEndGame - m_jumpStartTime) / 2 + m_jumpStartTime)
			{
				m_pug.pugVFXs.dogCatFight.Play();
				m_fighting = true;
			}
		}
		else if (m_hasBeenHit && Time.time > m_timeToEndGame)
		{
            catAnim.Hide(true);
			
			if(!GameplayManager.instance.IsGameOver())
			{
				ServiceLocator.Get.GetService<FlurryService>().LogEvent("Lost By Cat");
			}
			
            GameplayManager.instance.EndGame();
		}
    }

	void JumpOnPug()
	{
		float timeAlive = Time.time - m_jumpStartTime;
		float timeToEndGame = m_timeToEndGame - m_jumpStartTime;

		Vector3 targetPosition = catAnim.transform.position;

		// x moves linearly from the start toward the pug's current x, so the landing tracks a
		// moving pug.
		targetPosition.x = Interpolate.Linear(m_jumpStartPosition.x, (m_pug.transform.position.x - m_jumpStartPosition.x),
		                                           timeAlive, timeToEndGame);

		float jumpHeight = 400f;

		// y rises 400 units easing out over the first half, then falls the same 400 easing in over
		// the second, ending at the start height.
		if (timeAlive < (timeToEndGame / 2f))
		{
			targetPosition.y = Interpolate.EaseOutQuad(m_jumpStartPosition.y, jumpHeight, timeAlive, timeToEndGame / 2f);
		}
		else
		{
			targetPosition.y = Interpolate.EaseInQuad((m_jumpStartPosition.y + jumpHeight), -jumpHeight, timeAlive - (timeToEndGame / 2f), timeToEndGame / 2f);
		}

        catAnim.transform.position = targetPosition;
	}

	public override void Exit()
	{
		GameplayManager.instance.CancelGameOverEvent -= OnGameOverCanceled;
	}

	void OnGameOverCanceled()
	{
		// Clearing the hit flag stops the game-ending branch in Update, and removing the collider
		// keeps the cat from attacking again.
		m_hasBeenHit = false;
		Destroy(GetComponent<Collider>());
		catAnim.Hide(true);

		if(m_pug != null)
		{
			m_pug.pugVFXs.dogCatFight.Stop();
		}
	}

    private class Clips
    {
        public const string Idle = "Idle";
		public const string ScareStart = "CatStartScare";
		public const string ScareLoop = "CatScareLoop";
		public const string Attack = "CatJump";
    }
}
