/*
 * Drives one shop button: a click passes the sprite the button shows to the GameManager InitPart
 * method matching its type, then hands over the button's own random sound index, drawn once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHandler : MonoBehaviour
{
    public int id;
    public ItemType type;
    public Button btn;

    private GameManager manager;
    private int soundIndex;
       
	void Start ()
    {
        if (!manager)
        {
            manager = SingletonMono<GameManager>.Instance;
        }

        soundIndex = Random.Range(0, SingletonMono<SoundManager>.Instance.lstSound.Length);
    }
	
	void Update ()
    {
		
	}

    public void OnItemClick()
    {
        if (type == ItemType.part1)
        {
            manager.InitPart1(btn.image.sprite);
        }
        else if (type == ItemType.part2)
        {
            manager.InitPart2(btn.image.sprite);
        }
        else if (type == ItemType.part3)
        {
            manager.InitPart3(btn.image.sprite);
        }

        manager.soundIndex = soundIndex;
    }
}
