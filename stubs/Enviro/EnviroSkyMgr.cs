// Stand-in for Enviro sky: the sky manager and the scene components it drives.
using UnityEngine;

public class EnviroSkyMgr : MonoBehaviour
{
    public class EnviroComponents
    {
        public Transform DirectLight;
        public WindZone windZone;
    }

    public static EnviroSkyMgr instance { get; private set; }

    public EnviroComponents Components = new EnviroComponents();

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
