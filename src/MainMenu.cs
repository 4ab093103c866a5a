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
			// The intro animation is stopped once, on the first frame after 1.6 seconds.
			if (cAnim > 1.6f)
			{
				ani.Stop();
				animating = false;
			}
		}
	}
}
