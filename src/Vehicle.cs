/*
 * Drives the player vehicle along +z with discrete speed levels from -1 to 2, stepped by W and S.
 * Every speed change goes through EnergyCost, which sets whether and how fast energy drains, the
 * engine sound and the exhaust particles, while Update also picks the camera target and speed
 * sprite. The z position activates enemy groups in stages and ends the level past 390; collisions,
 * pickups and external calls adjust health, energy and the Quieto and Chocado flags that gate
 * input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Vehicle : MonoBehaviour
{
    public GameManager gm;
    public Rigidbody rb;
    public Slider healthSl;
    public int health = 100;
    public int energy = 100;
    public int speed;
    public Image speedImg;
    public Sprite[] speedSprite;
    private float CadenciaCosto;
    private float nextCheck;
    public bool isConsumeEnergy;
    public float energyCost1;
    public float energyCost2;
    public Slider energySl;
    public CameraFollow cam;

    public bool Chocado;
    public bool Quieto;
    public AudioClip[] Aceleracion;
    public AudioSource au;
    public ParticleSystem ps;
    public GameObject[] EnemyDist;

    // Start is called before the first frame update
    void Start()
    {
        // Enemy groups are switched off one second after start; Update then reactivates any group
        // whose z threshold is already passed.
        Invoke("startEnemy", 1f);
        au = GetComponent<AudioSource>();
        SetSound(0,false);
        ps.Stop();
    }


    // Update is called once per frame
    void Update()
    {
        // Below z -480 the car is forced to speed 1 every frame, overriding W/S input.
        if (transform.position.z < -480)
        {
            AtrasQuieto();
        }
        // Each threshold activates one EnemyDist entry, so the array needs at least five elements;
        // activation repeats every frame and is never undone here.
        if (transform.position.z > -400f)
        {
            EnemyDist[0].SetActive(true);
        }
        if (transform.position.z > -290f)
        {
            EnemyDist[1].SetActive(true);
        }
        if (transform.position.z > -170f)
        {
            EnemyDist[2].SetActive(true);
        }
        if (transform.position.z > 30f)
        {
            EnemyDist[3].SetActive(true);
        }
        if (transform.position.z > 160f)
        {
            EnemyDist[4].SetActive(true);
        }
        if (transform.position.z > 390f)
        {
            WinZone();
        }
        // Once energy or health reach zero, the else branch calls Frenar every frame, which sets
        // Quieto, so driving stays blocked until Subir clears it even after refuelling.
        if (Quieto == false && energy>0 && health>0)
        {
            // Drain is one energy unit per CadenciaCosto seconds; for example energyCost1 of 0.5
            // at speed 1 costs 2 units per second.
            if (isConsumeEnergy && Time.time > nextCheck)
            {
                SetEnergy(-1);
                nextCheck = Time.time + CadenciaCosto;
            }

            // W is refused while Chocado, S is not; together the checks keep speed within -1 to 2.
            if (Input.GetKeyDown(KeyCode.W) && Chocado == false && speed < 2)
            {
                speed += 1;
                EnergyCost(speed);
                if (speed == 0)
                {
                    cam.ChangeTarget(0);

                }
                if (speed == 1)
                {
                    cam.ChangeTarget(2);
                }
                if (speed == 2)
                {
                    cam.ChangeTarget(3);
                }
                // speed + 1 maps levels -1..2 onto sprite indices 0..3.
                speedImg.sprite = speedSprite[speed + 1];
            }
            if (Input.GetKeyDown(KeyCode.S) && speed > -1)
            {
                speed -= 1;
                EnergyCost(speed);
                if (speed == -1)
                {
                    cam.ChangeTarget(2);
                }
                if (speed == 0)
                {
                    cam.ChangeTarget(0);
                }
                if (speed == 1)
                {
                    cam.ChangeTarget(2);
                }

                speedImg.sprite = speedSprite[speed + 1];
            }
        }
        else
        {
            Frenar();
        }
    }

    void FixedUpdate()
    {
        // Negative speed gives backward acceleration; speed 2 gives 20 units per second squared
        // along +z.
        rb.AddForce(Vector3.forward * (speed * 10), ForceMode.Acceleration);
    }

    void startEnemy()
    {
        for (int i = 0; i < EnemyDist.Length; i++)
        {
            EnemyDist[i].SetActive(false);
        }
    }

    public void Chocar()
    {
        Chocado = true;
        // Damage depends on speed at impact: 10 at speed 1, 25 at speed 2, none at 0 or -1.
        if (speed == 1)
        {
            SetHealth(-10);
        }
        if (speed == 2)
        {
            SetHealth(-25);
        }
        EnergyCost(0);
        cam.ChangeTarget(0);
        rb.velocity = Vector3.zero;
        speed = 0;
        speedImg.sprite = speedSprite[1];
    }
    public void SinChocar()
    {
        Chocado = false;
        EnergyCost(0);
    }
    public void Frenar()
    {
        speed = 0;
        EnergyCost(0);
        Quieto = true;
        speedImg.sprite = speedSprite[1];
    }
    void AtrasQuieto()
    {
        speed = 1;
        EnergyCost(1);

        speedImg.sprite = speedSprite[2];
    }
    public void Subir()
    {
        speed = 0;
        EnergyCost(0);
        Quieto = false;
    }
    public void SetEnergy(int value)
    {
        energy += value;
        if (energy < 0) energy = 0;
        if (energy > 100) energy = 100;
        energySl.value = energy;
    }

    void EnergyCost(int speed)
    {
        if (speed == -1)
        {
            isConsumeEnergy = true;
            CadenciaCosto = energyCost1;
            SetSound(1, false);
            ps.Play();
        }
        if (speed == 0)
        {
            isConsumeEnergy = false;
            CadenciaCosto = 0;
            SetSound(0, false);
            ps.Stop();
        }
        if (speed == 1)
        {
            isConsumeEnergy = true;
            CadenciaCosto = energyCost1;
            SetSound(1, false);
            ps.Play();
        }
        if (speed == 2)
        {
            isConsumeEnergy = true;
            CadenciaCosto = energyCost2;
            SetSound(1, true);
            ps.Play();
        }
    }
    void SetHealth(int value)
    {
        health += value;
        if (health < 0) health = 0;
        if (health > 100) health = 100;
        healthSl.value = health;
    }
    private void OnTriggerEnter(Collider other)
    {
        // The rescued object is destroyed so it is counted only once.
        if (other.gameObject.GetComponent<Sano>() != null)
        {
            gm.SetGente(1);
            Destroy(other.gameObject);
        }
    }
    public void SetNafta()
    {
        SetEnergy(50);
    }
    public void SetRepara()
    {
        SetHealth(25);
    }
    void SetSound(int num, bool pitch)
    {
        // The clip is restarted only when it changes or has stopped, so repeated calls, such as
        // Frenar every frame, leave playback running.
        if (au.clip != Aceleracion[num] || !au.isPlaying)
        {
            au.clip = Aceleracion[num];
            au.Play();
        }
        if (pitch == true) au.pitch = 1.3f;
        else au.pitch = 1f;
    }

    /// <summary>
    /// Runs every frame past z 390 until the scene loads, storing the rescued count under
    /// Rescatados before switching.
    /// </summary>
    void WinZone()
    {
        PlayerPrefs.SetInt("Rescatados", gm.Gente);
        SceneManager.LoadScene("Win");
    }
}
