/// <summary>
/// Bobs the object vertically around its start position on a sine of game time, with amplitude
/// factor.
/// </summary>
public class MoveBuzzer : UnityEngine.MonoBehaviour 
{
    UnityEngine.Vector3 startingPos;
    public int factor =1;

    void Start() 
    {
        startingPos = this.transform.position;
    }

    void Update () 
    {  
       transform.position = startingPos + new UnityEngine.Vector3(0, factor * UnityEngine.Mathf.Sin(UnityEngine.Time.time), 0);
    }
}
