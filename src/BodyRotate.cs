using UnityEngine;

[System.Serializable]
public class BodyRotate : MonoBehaviour
{
    public float amplitude;
    public float speed;
    private float index;
    private float origin;
    /// <summary>
    /// Sways around the starting Y angle by amplitude degrees; with speed 2 one cycle takes about
    /// 3.14 s.
    /// </summary>
    public BodyRotate() { amplitude = 0.04f; speed = 2; }
    public virtual void Start() { origin = transform.localEulerAngles.y; }
    public virtual void Update()
    {
        index += Time.deltaTime;
        float o = amplitude * Mathf.Sin(index * speed);
        float a = origin + o;
        Vector3 temp = transform.localEulerAngles;
        temp.y = a;
        transform.localEulerAngles = temp;
    }
    public virtual void Main() { }
}
