/*
 * Shows or hides the four wheel meshes and the four ejector units of a vehicle, so one body can
 * look like a car or a flyer. Awake looks up each ejector's two mesh children and its particle
 * system by child name under the assigned parents. SetWheelEnable and SetEjectorEnable then toggle
 * the renderers and start or stop the particles.
 */
using UnityEngine;

public class ControlModeManager : MonoBehaviour {

    public Transform WheelFL;
    public Transform WheelFR;
    public Transform WheelRL;
    public Transform WheelRR;

    /// <summary>
    /// Each ejector parent must hold children named Ejector_1, Ejector_2 and Ejector_PSQ, and the
    /// last of these must carry a ParticleSystem.
    /// </summary>
    public Transform EjectorParentFL;

    Transform EjectorFL_1;
    Transform EjectorFL_2;
    ParticleSystem EjectorFL_3;

    public Transform EjectorParentFR;

    Transform EjectorFR_1;
    Transform EjectorFR_2;
    ParticleSystem EjectorFR_3;

    public Transform EjectorParentRL;

    Transform EjectorRL_1;
    Transform EjectorRL_2;
    ParticleSystem EjectorRL_3;

    public Transform EjectorParentRR;

    Transform EjectorRR_1;
    Transform EjectorRR_2;
    ParticleSystem EjectorRR_3;
 

    /// <summary>
    /// A parent left unassigned is skipped, which leaves its three fields null.
    /// </summary>
    void Awake()
    {
        if (EjectorParentFL)
        {
            EjectorFL_1 = EjectorParentFL.Find("Ejector_1");
            EjectorFL_2 = EjectorParentFL.Find("Ejector_2");

            // If Ejector_PSQ is not a child, Find returns null and this line throws a
            // NullReferenceException.
            EjectorFL_3 = EjectorParentFL.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
            
        }

        if (EjectorParentFR)
        {
            EjectorFR_1 = EjectorParentFR.Find("Ejector_1");
            EjectorFR_2 = EjectorParentFR.Find("Ejector_2");

            EjectorFR_3 = EjectorParentFR.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
        }

        if (EjectorParentRL)
        {
            EjectorRL_1 = EjectorParentRL.Find("Ejector_1");
            EjectorRL_2 = EjectorParentRL.Find("Ejector_2");

            EjectorRL_3 = EjectorParentRL.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
        }

        if (EjectorParentRR)
        {
            EjectorRR_1 = EjectorParentRR.Find("Ejector_1");
            EjectorRR_2 = EjectorParentRR.Find("Ejector_2");

            EjectorRR_3 = EjectorParentRR.Find("Ejector_PSQ").GetComponent<ParticleSystem>();
        }
    }

    /// <summary>
    /// Each wheel Transform must be assigned and carry a Renderer; only visibility changes, not
    /// colliders or physics.
    /// </summary>
    public void SetWheelEnable(bool b)
    {
        WheelFL.GetComponent<Renderer>().enabled = b;
        WheelFR.GetComponent<Renderer>().enabled = b;
        WheelRL.GetComponent<Renderer>().enabled = b;
        WheelRR.GetComponent<Renderer>().enabled = b;

        
    }
    /// <summary>
    /// Uses every ejector field, so all four parents must have been found in Awake before this is
    /// called.
    /// </summary>
    public void SetEjectorEnable(bool b)
    {
        EjectorFL_1.GetComponent<Renderer>().enabled = b;
        EjectorFL_2.GetComponent<Renderer>().enabled = b;

        EjectorFR_1.GetComponent<Renderer>().enabled = b;
        EjectorFR_2.GetComponent<Renderer>().enabled = b;

        EjectorRL_1.GetComponent<Renderer>().enabled = b;
        EjectorRL_2.GetComponent<Renderer>().enabled = b;

        EjectorRR_1.GetComponent<Renderer>().enabled = b;
        EjectorRR_2.GetComponent<Renderer>().enabled = b;

        // The particle systems are played or stopped so the emitted effect matches the mesh
        // visibility set above.
        if (b)
        {
            EjectorFL_3.Play();
            EjectorFR_3.Play();
            EjectorRL_3.Play();
            EjectorRR_3.Play();
        }
        else
        {
            EjectorFL_3.Stop();
            EjectorFR_3.Stop();
            EjectorRL_3.Stop();
            EjectorRR_3.Stop();
        }
    }

   
}
