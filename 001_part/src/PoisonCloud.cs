/*
 * A cloud that scans the overlaps of its particle systems every third activation and applies
 * poison to the first non-owner Character it finds, then ignores all later contacts. It ends once
 * none of its particle systems is alive, and it has no synced state.
 */
using UnityEngine;

public class PoisonCloud : SyncedEntity
{
    public ParticleSystem[] particleSystems;
    ParticleOverlapScanner[] scanners;

    int frameCounter;
    bool isActive = false;

	void Awake () {
        // scanners runs parallel to particleSystems: entry i is the scanner on particle system i.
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
        // Calls 3, 6, 9 and so on scan, and the counter resets each time.
        if (frameCounter == 3)
        {
            frameCounter = 0;
            foreach (var scanner in scanners)
            {
                foreach (var collider in scanner.CollectOverlaps())
                {
                    Hit(collider);
                }
            }
        }
    }

    private void Hit(Collider2D collider)
    {
        if (!collider) return;
                    
        // Checked for each collider, so once a hit clears the flag, the rest of the same scan is
        // skipped too.
        if (!isActive) return;
                    
        IMover mover = collider.attachedRigidbody.GetComponent<IMover>();

        Character character = mover as Character;
        if (character == null || character == owner) return;
        
        Vector2 normal=Vector2.up;
        
        character.ApplyHit(HurtType.SmallHurt, Damage, character.GetPosition(), normal);
        
        mover.ApplyStatus(HitType.PoisonRed, PoisonDuration, null);
        // Each hit applies damage, a 2 s poison status and a large StReduction hit, in that order.
        mover.ApplyHit(HurtType.StReduction, 25600, Vector2.zero, Vector2.zero);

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
    
    public override void RestoreState(ISerializable data)
    {
    }
    
    public override bool IsFinished()
    {
        bool allStopped = true;
        foreach (var particles in particleSystems)
        {
            // IsAlive(true) also counts child systems; an empty array counts as all stopped and
            // finishes at once.
            if (particles.IsAlive(true))
            {
                allStopped = false;
                break;
            }
        }

        if (allStopped)
        {
            return true;
        }
        
        return false;
    }
}
