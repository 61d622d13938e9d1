using UnityEngine;

public class PoisonCloud : SyncedEntity
{
    public ParticleSystem[] particleSystems;
    ParticleOverlapScanner[] scanners;

    int frameCounter;
    bool isActive = false;

	void Awake () {
        scanners = new ParticleOverlapScanner[particleSystems.Length];
        for (int i = 0; i < scanners.Length; i++)
        {
            scanners[i] = particleSystems[i].GetComponent<ParticleOverlapScanner>();
        }
    }

    [System.NonSerialized]
    public float PoisonDuration = 2f;
    [System.NonSerialized]
    public int Damage = 1250;
    
    protected override void OnInitialize()
    {
        isActive = true;
    }
    
    public override void OnActivate()
    {
        if (!isActive) return;
        
        frameCounter++;
        if (frameCounter == 3)
        {
            frameCounter = 0;
            foreach (var item in scanners)
            {
                foreach (var item2 in item.CollectOverlaps())
                {
                    Hit(item2);
                }
            }
        }
    }

    private void Hit(Collider2D a)
    {
        if (!a) return;
                    
        if (!isActive) return;
                    
        IMover e = a.attachedRigidbody.GetComponent<IMover>();

        Character i = e as Character;
        if (i == null || i == owner) return;
        
        Vector2 n=Vector2.up;
        
        i.ApplyHit(HurtType.SmallHurt, Damage, i.GetPosition(), n);
        
        e.ApplyStatus(HitType.PoisonRed, PoisonDuration, null);
        e.ApplyHit(HurtType.StReduction, 25600, Vector2.zero, Vector2.zero);

        isActive = false; //이거 해제 전까진 충돌 무시                    
    }
    
    public override void OnRelease()
    {
        Destroy(gameObject);
    }
    
    public override ISerializable CaptureState()
    {
        return null;
    }
    
    public override void RestoreState(ISerializable a)
    {
    }
    
    public override bool IsFinished()
    {
        bool r = true;
        foreach (var item in particleSystems)
        {
            if (item.IsAlive(true))
            {
                r = false;
                break;
            }
        }

        if (r)
        {
            return true;
        }
        
        return false;
    }
}
