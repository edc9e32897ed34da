/*
 * Draws an outline around a TextMesh by placing eight copies of it, tinted outlineColor, at small
 * screen offsets in eight directions. Start clones outlinePrefab once per direction and copies the
 * text's styling onto each clone. LateUpdate then keeps only the text string in step every frame,
 * and dead removes the copies along with the component.
 */
using UnityEngine;

public class TextOutline : MonoBehaviour
{
	
	public float pixelSize = 1f;
	
	public Color outlineColor = Color.black;
	
	/// <summary>
	/// When set, offsets double on screens wider or taller than doubleResolution, so pixelSize 1
	/// gives 2 pixels above 1024.
	/// </summary>
	public bool resolutionDependant;
	
	public int doubleResolution = 1024;
    public string layer;
    public int sorting;

    private TextMesh textMesh;
    private MeshRenderer meshRenderer;
    private bool isDead;
    
    private TextMesh[] listOutlines;
	
	private int amountOutline = 8;

	private bool doublePixel;
	
	public GameObject outlinePrefab;
	
	private Vector3 screenPoint;
    // Use this for initialization
    void Start()
    {
        isDead = false;
        textMesh = GetComponent<TextMesh>();
        meshRenderer = GetComponent<MeshRenderer>();
        doublePixel = resolutionDependant && (Screen.width > doubleResolution || Screen.height > doubleResolution);
        // The screen position is taken once here, so later frames update only the copies' text,
        // never their offsets.
        screenPoint = Camera.main.WorldToScreenPoint(transform.position);
        // The outline alpha is the text alpha squared, so text at 0.5 gets an outline at 0.25.
        outlineColor.a = textMesh.color.a * textMesh.color.a;
        listOutlines = new TextMesh[amountOutline];
        for (int i = 0; i < amountOutline; i++)
        {
            GameObject outline = Instantiate(outlinePrefab, transform);
            outline.transform.localScale = new Vector3(1, 1, 1);
            MeshRenderer meshRend = outline.GetComponent<MeshRenderer>();
            meshRend.sortingOrder = sorting;
            meshRend.sortingLayerName = layer;
            listOutlines[i] = outline.GetComponent<TextMesh>();
            SetOuline(listOutlines[i], i);
        }
    }
    void SetOuline(TextMesh text, int i)
    {
        text.color = outlineColor;
        text.text = textMesh.text;
        text.alignment = textMesh.alignment;
        text.anchor = textMesh.anchor;
        text.characterSize = textMesh.characterSize;
        text.font = textMesh.font;
        text.fontSize = textMesh.fontSize;
        text.fontStyle = textMesh.fontStyle;
        text.richText = textMesh.richText;
        text.tabSize = textMesh.tabSize;
        text.lineSpacing = textMesh.lineSpacing;
        text.offsetZ = textMesh.offsetZ;

        bool doublePixel = resolutionDependant && (Screen.width > doubleResolution || Screen.height > doubleResolution);
        Vector3 screenOffset = GetOffset(i) * (doublePixel ? 2f * pixelSize : pixelSize);
        text.transform.position = Camera.main.ScreenToWorldPoint(screenPoint + screenOffset);
    }
    void LateUpdate()
    {
        if (isDead)
        {
            return;
        }

        for (int i = 0; i < amountOutline; i++)
        {
            listOutlines[i].text = textMesh.text;
        }
    }

    public void dead()
    {
        isDead = true;
        // Destroys every child, not only the outline copies, before removing this component.
        // isDead keeps LateUpdate off the copies because Destroy is deferred.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            Destroy(child);
        }
        Destroy(this);
    }

    /// <summary>
    /// Directions run clockwise from straight up, and i wraps modulo 8. i = 3 gives (1, -1), which
    /// with pixelSize 1.5 on a doubled screen becomes a (3, -3) pixel offset.
    /// </summary>
    Vector3 GetOffset(int i)
    {
        switch (i % 8)
        {
            case 0:
                return new Vector3(0, 1, 0);
            case 1:
                return new Vector3(1, 1, 0);
            case 2:
                return new Vector3(1, 0, 0);
            case 3:
                return new Vector3(1, -1, 0);
            case 4:
                return new Vector3(0, -1, 0);
            case 5:
                return new Vector3(-1, -1, 0);
            case 6:
                return new Vector3(-1, 0, 0);
            case 7:
                return new Vector3(-1, 1, 0);
        }
        return Vector3.zero;
    }
}
