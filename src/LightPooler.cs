using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Controla las luces dinamicas de poco rendimiento
/// </summary>
public class LightPooler : MonoBehaviour {

    public static LightPooler current;
    /// <summary>
    /// Controla los valores de cada luz(que estado tiene)
    /// </summary>
    public List<int> fogatas;
    /// <summary>
    /// Lista donde tengo todas las luces controladas
    /// </summary>
    public List<ControllParticulas> controllfogatas ;
    /// <summary>
    /// La camara principal
    /// </summary>
    public Camera cam;
    /// <summary>
    /// Numero de luces dinámicas que quiero obtener. Las luces estan ordenadas
    /// </summary>
    public int LightsDisponibles = 6;
    /// <summary>
    /// Indica si invierto la direccion con la que miro a las luces, de este modo en vez de leer la lista siempre de arriba abajo la leo de abajo arriba, lo que es mucho
    /// mas optimo pues entra por casa con mas variedad de luces que de el
    /// </summary>
    public bool directionloking = true;




    /// <summary>
    /// Awake.
    /// </summary>
    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Cleanfogatas this instance.
    /// </summary>
    public void cleanfogatas()
    {
        // Only the particle list is emptied; slot states in fogatas stay as they are.
        controllfogatas.Clear();
    }


    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        for (int x = 0; x < LightsDisponibles; x++)
        {
            // Slot values: 2 means free, 1 means handed out. Slots are appended after any set in
            // the inspector.
            fogatas.Add(2);
        }
        
	}

    /// <summary>
    /// Apagars the fogara.
    /// </summary>
    void ApagarFogara(int statetarget) {
        for (int x = 0; x < controllfogatas.Count;x++)
        {
            if (controllfogatas[x].state == statetarget)
            {
            }
        }
    }
    /// <summary>
    /// Requestpool.
    /// </summary>
    public int requestpool()
    {
        if (directionloking)
        {
            // First free slot wins, is marked taken, and its index returned.
            for (int x = 0; x < fogatas.Count; x++)
            {
                if (fogatas[x] == 2)
                {
                    ApagarFogara(x);
                    fogatas[x] = 1;
                    return x;
                }
            }
            // With no free slot, the first taken slot is returned again and stays taken, so it is
            // shared.
            for (int x = 0; x < fogatas.Count; x++)
            {
                if (fogatas[x] == 1)
                {
                    ApagarFogara(x);
                    return x;
                }
            }
            // Reached only when no slot holds 1 or 2, e.g. an empty list; the next call then scans
            // the other way.
            directionloking = !directionloking;
        }
        else
        {
            // Same search from the end, so the last free slot wins.
            for (int x = fogatas.Count - 1; x >= 0; x--)
            {
                if (fogatas[x] == 2)
                {
                    ApagarFogara(x);
                    fogatas[x] = 1;
                    return x;
                }
            }
            for (int x = fogatas.Count - 1; x >= 0; x--)
            {
                if (fogatas[x] == 1)
                {
                    ApagarFogara(x);
                    return x;
                }
            }
            directionloking = !directionloking;
        }
        return-1;
    }

    /// <summary>
    ///Requestpool
    /// </summary>
    public void releasepool(int x)
    {
        // -1, the failed-request result, is ignored; any other index must be in range or it
        // throws.
        if (x != -1)
        {
            fogatas[x] = 2;
        }
    }
}
