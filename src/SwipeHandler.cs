/*
 * Turns a swipe that starts on the collider named "Background" into GameManager values. On
 * release, it picks a direction from the swipe and the point where it began, and a speed from its
 * length and duration. The direction goes to manager.player.isLeft, the speed to manager.Speed,
 * and a fast enough swipe uses up one manager.Turn. Update polls only the touch version.
 * SwipeMouse repeats the same logic for the mouse. Both do nothing while manager.canPlay is false.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SwipeHandler : MonoBehaviour {

	private Vector2 firstPressPos;
	private Vector2 secondPressPos;
	private Vector2 currentSwipe;
    
    /// <summary>
    /// Screen size in pixels, read once in Start and used to split the screen into halves.
    /// </summary>
    private int width;
    private int height;
    
    private GameManager manager;
    private float timeFirst;
    private float timeSecond;
    private Ray ray;
    private RaycastHit hit;
    private float speed = 100;
    /// <summary>
    /// Set only when the press ray hits Background, and cleared after each handled release. A
    /// release without it is ignored.
    /// </summary>
    private bool isSwipeArmed;
    
    void Start()
    {
        if(!manager)
        {
            manager = GameManager.Instance;
        }
        width = Screen.width;
        height = Screen.height;
	}

    void Update()
    {
        SwipeTouch();
    }


    public void SwipeMouse()
    {
        if (!manager.canPlay)
            return;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            // A press whose ray hits nothing leaves isSwipeArmed as it was.
            if (Physics.Raycast(ray, out hit, 1500))
            {

                if (hit.collider.name ==  "Background")
                {
                    isSwipeArmed = true;
                    firstPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    timeFirst = Time.time;
                }
                else
                {
                    isSwipeArmed = false;
                }
                
            }
        }
        if(Input.GetMouseButtonUp(0) && isSwipeArmed)
        {
			secondPressPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y );

            timeSecond = Time.time; 

            // Count is reset when Turn is still 5 at release, before this swipe's decrement below.
            if (manager.Turn == 5)
            {
                manager.Count = 0;
            }
            // Normalizing makes the thresholds compare direction only. A cross-axis component
            // under 0.5 means within 30 degrees of an axis. For example, (100, 300) becomes about
            // (0.32, 0.95), which counts as up. A 45-degree swipe, about (0.71, 0.71), matches no
            // branch and leaves isLeft unchanged, and a zero-length swipe normalizes to zero and
            // matches none.
            currentSwipe = new Vector2 (secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
			currentSwipe.Normalize();
            
            // Together the four branches set isLeft true when the swipe runs clockwise around the
            // screen centre, with y growing upward: up on the left half, down on the right, left
            // on the lower half, right on the upper. The mirrored swipes set it false.
            if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
            {
                if (firstPressPos.x < width / 2)
                {
                    manager.player.isLeft = true;
                }
                else
                {
                    manager.player.isLeft = false;
                }
            }
            if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
            {
                if (firstPressPos.x < width / 2)
                {
                    manager.player.isLeft = false;
                }
                else
                {
                    manager.player.isLeft = true;
                }
            }
            if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
            {
                if (firstPressPos.y < height / 2)
                {
                    manager.player.isLeft = true;
                }
                else
                {
                    manager.player.isLeft = false;
                }
            }
            if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
            {
                if (firstPressPos.y < height / 2)
                {
                    manager.player.isLeft = false;
                }
                else
                {
                    manager.player.isLeft = true;
                }
            }
            
            // Pixels per second divided by 50, capped at 150. For example, 500 px in 0.1 s gives
            // 100, and 1000 px in 0.05 s gives 400, which is capped to 150. A release in the press
            // frame has zero duration, so any nonzero distance divides to infinity and is capped
            // to 150.
            manager.Speed = Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50f > 150 ? 150 : Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50f ;
            // Turn drops only while positive and only for speeds above 1, which is faster than 50
            // px per second.
            if(manager.Turn > 0 && manager.Speed > 1)
            {
                manager.Turn--;
            } 
            
            timeFirst = 0;
            timeSecond = 0;
            isSwipeArmed = false;
        }
    }

    /// <summary>
    /// Reads only the first touch: Began arms the swipe and Ended resolves it, and the phases in
    /// between are ignored.
    /// </summary>
    public void SwipeTouch()
    {
        if (!manager.canPlay)
            return;
        if (Input.touches.Length > 0)
        {
            Touch touch = Input.GetTouch(0);
            
            ray = Camera.main.ScreenPointToRay(touch.position);
            if (touch.phase == TouchPhase.Began)
            {
                // This ray has no distance limit, unlike the 1500-unit limit in SwipeMouse.
                if (Physics.Raycast(ray, out hit))
                {

                    if (hit.collider.name == "Background")
                    {
                        isSwipeArmed = true;
                        firstPressPos = new Vector2(touch.position.x, touch.position.y);
                        timeFirst = Time.time;
                    }
                    else
                    {
                        isSwipeArmed = false;
                    }

                }
                
            }
            if (touch.phase == TouchPhase.Ended && isSwipeArmed)
            {
                secondPressPos = new Vector2(touch.position.x, touch.position.y);

                timeSecond = Time.time;

                if (manager.Turn == 5)
                {
                    manager.Count = 0;
                }
                currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                currentSwipe.Normalize();
                
                if (currentSwipe.y > 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
				{
					if (firstPressPos.x < width / 2)
					{
						manager.player.isLeft = true;
					}
					else
					{
						manager.player.isLeft = false;
					}
				}
				if (currentSwipe.y < 0 && currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
				{
					if (firstPressPos.x < width / 2)
					{
						manager.player.isLeft = false;
					}
					else
					{
						manager.player.isLeft = true;
					}
				}
				if (currentSwipe.x < 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
				{
					if (firstPressPos.y < height / 2)
					{
						manager.player.isLeft = true;
					}
					else
					{
						manager.player.isLeft = false;
					}
				}
				if (currentSwipe.x > 0 && currentSwipe.y > -0.5f && currentSwipe.y < 0.5f)
				{
					if (firstPressPos.y < height / 2)
					{
						manager.player.isLeft = false;
					}
					else
					{
						manager.player.isLeft = true;
					}
				}
				
				manager.Speed = Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50f > 150 ? 150 : Vector3.Distance(secondPressPos, firstPressPos) / (timeSecond - timeFirst) / 50f ;
                if (manager.Turn > 0 && manager.Speed > 1)
				{
					manager.Turn--;
				}

				timeFirst = 0;
				timeSecond = 0;
				isSwipeArmed = false;
			}
			
			
        }        
	}

}
