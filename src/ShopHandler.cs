/*
 * Switches the shop between its three part lists as tabs. Exactly one list object is active, and
 * its tab button shows the pressed sprite while the other two show their normal sprites. Start
 * opens the first tab, the same state as OnTabClick(0).
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHandler : MonoBehaviour
{
    public GameObject part1;
    public GameObject part2;
    public GameObject part3;

    public GameObject shape;
    public GameObject center;
    public GameObject tail;

    public Sprite shapeNormal;
    public Sprite centerNormal;
    public Sprite tailNormal;

    public Sprite shapePressed;
    public Sprite centerPressed;
    public Sprite tailPressed;

    // Use this for initialization
    void Start ()
    {
        part1.SetActive(true);
        part2.SetActive(false);
        part3.SetActive(false);

        // Each tab button is read through its Image every time, so shape, center and tail must
        // each carry an Image component.
        shape.GetComponent<Image>().sprite = shapePressed;
        center.GetComponent<Image>().sprite = centerNormal;
        tail.GetComponent<Image>().sprite = tailNormal;
    }
	
	void Update ()
    {
		
	}

    /// <summary>
    /// index 0, 1 and 2 select part1, part2 and part3, paired with the shape, center and tail
    /// buttons; any other value changes nothing.
    /// </summary>
    public void OnTabClick(int index)
    {
        switch (index)
        {
            case 0:
                part1.SetActive(true);
                part2.SetActive(false);
                part3.SetActive(false);
                shape.GetComponent<Image>().sprite = shapePressed;
                center.GetComponent<Image>().sprite = centerNormal;
                tail.GetComponent<Image>().sprite = tailNormal;
                break;
            case 1:
                part1.SetActive(false);
                part2.SetActive(true);
                part3.SetActive(false);
                shape.GetComponent<Image>().sprite = shapeNormal;
                center.GetComponent<Image>().sprite = centerPressed;
                tail.GetComponent<Image>().sprite = tailNormal;
                break;
            case 2:
                part1.SetActive(false);
                part2.SetActive(false);
                part3.SetActive(true);
                shape.GetComponent<Image>().sprite = shapeNormal;
                center.GetComponent<Image>().sprite = centerNormal;
                tail.GetComponent<Image>().sprite = tailPressed;
                break;
        }
    }
}
