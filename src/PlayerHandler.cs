/*
 * Spins the player spinner while GameManager's Speed is above 0. Each frame it turns Speed degrees
 * around its own Z axis, in the direction set by isLeft, and adds Speed / 360 to Count, so Count
 * tracks revolutions: Speed 36 for ten frames adds 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour
{
    [HideInInspector]
    public float speed;
    [HideInInspector]
    public bool isLeft;
    private GameManager manager;
    public Effect effect;

    private Vector3 left = new Vector3(0, 0, -1);
    private Vector3 right = new Vector3(0, 0, 1);
    private bool isChangeA;
    // Use this for initialization
    void Start ()
    {
        if(!manager)
        {
            manager = SingletonMono<GameManager>.Instance;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (gameObject.activeSelf && manager.Speed > 0)
        {
            transform.RotateAround(transform.position, isLeft ? left : right, manager.Speed);
            manager.Count += manager.Speed / 360;

            // Above 40 the effect fades out; above 17 the spin sound plays again every frame.
            if(manager.Speed > 40)
            {
                effect.FadeOut();
            }

            if(manager.Speed > 17)
            {
                SingletonMono<SoundManager>.Instance.PlaySound(manager.soundIndex);
            }
        }
	}
}
