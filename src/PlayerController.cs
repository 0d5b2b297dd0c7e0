/*
 * Moves and kills or scores the player. Each physics step, while the game is not over, it sets
 * horizontal speed from a score table and spins the object. On a trigger, a collider whose tag
 * equals currentColor is scored, turned white and made solid, and any other tag ends the game
 * through GameManager.OnPlayerDied. currentColor is set by SetRandomColor or the Set* colour
 * buttons, and PlayStarParticle maps it to a star tint.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public Rigidbody2D rb;
    public SpriteRenderer sr;

    public float rotateSpeed;
    private Vector3 rotateBall;

    public Vector2 originalPosition;

    public string currentColor;

    public Sprite blueForm;
    public Sprite greenForm;
    public Sprite yellowForm;
    public Sprite magentaForm;
    public Sprite purpleForm;
    public Sprite whitePlatform;

    public Color blue;
    public Color green;
    public Color yellow;
    public Color magenta;
    public Color purple;

    public ParticleSystem starParticle;
    public ParticleSystem dieParticle;

    private GameManager gameManager;


    public float speed = 5f;
    public float jumpForce = 5f;
    public float fallMultiplier = 2.5f;
    public float lowJumpMultiplier = 2f;

    void Start()
    {
        this.rotateBall = new Vector3(0, 0, -80f);
        this.gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    void FixedUpdate()
    {
        if (!this.gameManager.GameOver)
        {

            // The checks run in order and later ones overwrite earlier ones. With speed 5, a score
            // of 25 gives 7 and a score of 45 gives 8.5.
            if (this.gameManager.Score >= 0)
            {
                rb.velocity = new Vector2(speed, rb.velocity.y);
            }
            if (this.gameManager.Score >= 10 && this.gameManager.Score < 20)
            {
                rb.velocity = new Vector2(speed+1, rb.velocity.y);
            }
            if (this.gameManager.Score >= 20 && this.gameManager.Score < 30)
            {
                rb.velocity = new Vector2(speed+2f, rb.velocity.y);
            }

            if (this.gameManager.Score >= 30 && this.gameManager.Score < 40)
            {
                rb.velocity = new Vector2(speed+3f, rb.velocity.y);
            }
            if (this.gameManager.Score >= 40 && this.gameManager.Score < 50)
            {
                rb.velocity = new Vector2(speed + 3.5f, rb.velocity.y);
            }
            if (this.gameManager.Score >= 50)
            {
                rb.velocity = new Vector2(speed + 4f, rb.velocity.y);
            }

            // rotateBall is (0, 0, -80), so with rotateSpeed 1 the object turns 80 degrees about z
            // per second of physics time.
            transform.Rotate(rotateBall * Time.deltaTime * rotateSpeed);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The tag must equal one of the exact strings the colour setters assign, such as "Blue".
        if (this.currentColor != col.tag)
        {

            gameManager.OnPlayerDied();
            gameObject.SetActive(false);
            // The object is already inactive here, but its transform still gives the position for
            // the death particle.
            Instantiate(dieParticle, transform.position, transform.rotation);

        }
        else
        {
            col.GetComponent<SpriteRenderer>().sprite = this.whitePlatform;
            // Clearing isTrigger turns the platform into a solid collider, so it raises no further
            // trigger events.
            col.isTrigger = false;

            AddScore();
            PlayStarParticle();
            // PlayStarParticle sets the start colour before this instance is created, so the burst
            // uses the matched colour.
            Instantiate(starParticle, col.transform.position, col.transform.rotation);
        }
    }

    public void SetRandomColor()
    {
        // The integer Range excludes 5, so each of the five colours is equally likely.
        int n = Random.Range(0, 5);

        switch (n)
        {
            case 0:
                this.currentColor = "Blue";
                this.sr.sprite = blueForm;
                break;
            case 1:
                this.currentColor = "Green";
                this.sr.sprite = greenForm;
                break;
            case 2:
                this.currentColor = "Yellow";
                this.sr.sprite = yellowForm;
                break;
            case 3:
                this.currentColor = "Magenta";
                this.sr.sprite = magentaForm;
                break;
            case 4:
                this.currentColor = "Purple";
                this.sr.sprite = purpleForm;
                break;
        }
    }

    void AddScore()
    {
        this.gameManager.GmAddScore();
        FindObjectOfType<AudioManager>().Play("ScoreSound");
    }

    public void Jump()
    {
        // This replaces x as well, so forward speed is zero until the next FixedUpdate sets it
        // again.
        this.rb.velocity = Vector2.up * jumpForce;
        
    }

    #region ColorChanging

    public void SetBlue()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.currentColor = "Blue";
        this.sr.sprite = blueForm;
    }

    public void SetGreen()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.currentColor = "Green";
        this.sr.sprite = greenForm;
    }

    public void SetYellow()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.currentColor = "Yellow";
        this.sr.sprite = yellowForm;
    }

    public void SetMagenta()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.currentColor = "Magenta";
        this.sr.sprite = magentaForm;
    }

    public void SetPurple()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.currentColor = "Purple";
        this.sr.sprite = purpleForm;
    }

    #endregion

    #region StarParticleColorChangers

    public void PlayStarParticle()
    {
        // A colour with no case leaves the previous tint.
        switch (currentColor)
        {
            case "Blue":
                this.starParticle.startColor = blue;
                break;
            case "Green":
                this.starParticle.startColor = green;
                break;
            case "Yellow":
                this.starParticle.startColor = yellow;
                break;
            case "Magenta":
                this.starParticle.startColor = magenta;
                break;
            case "Purple":
                this.starParticle.startColor = purple;
                break;
        }
    }
    #endregion
}
