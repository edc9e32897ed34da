/*
 * Lets the player tap a ball during play. A press that is not over UI is cast as a ray into the 2D
 * scene, and a hit Ball is handed to the container.
 */
using UnityEngine;

public class TouchBall : MonoBehaviour {
    public int layerBall;
    public Container container;

	// Use this for initialization
	void Start () {
        Input.multiTouchEnabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (TSingleton<GameManager>.Instance.gameState != GameState.Play) return;
        if (Input.GetMouseButtonDown(0)){
            if (GUIManager.IsTouchUI()) { return; }
            var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// layerBall is passed as a layer mask, so it holds bit flags rather than a layer
			// index.
			RaycastHit2D hit = Physics2D.Raycast(ray.origin,ray.direction,200f,layerBall);
			if(hit.collider==null){return;}
			Ball ball=hit.transform.GetComponent<Ball>();
			if(null!=ball){
				container.CollectBall(ball);
			}
        }
	}
}
