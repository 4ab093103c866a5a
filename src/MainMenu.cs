using UnityEngine;

public class MainMenu : MonoBehaviour
{

	float cAnim;
	Animation ani;
	bool animating;

	private void Start()
	{
		cAnim = 0;
		ani = transform.GetComponent<Animation>();
		animating = true;
	}
	
	private void Update()
	{
		if (animating)
		{
			cAnim += Time.deltaTime;
			// The intro animation is stopped once, in a 0.2 second window after about 1.6 seconds;
			// a frame long enough to skip the window leaves it playing.
			if (cAnim > 1.6f && cAnim < 1.8f)
			{
				ani.Stop();
				animating = false;
			}
		}
	}
}
