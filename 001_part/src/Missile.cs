/*
 * A straight-flying shot that accelerates along its launch direction, damages any mover it touches
 * on one layer, and finishes only after leaving the box from -15 to 15 on both axes. OnInitialize
 * takes the direction and plays launch effects. Each OnActivate raises the speed and rewrites the
 * velocity, and IsFinished checks the box. Snapshots carry position, angle and speed, while the
 * direction stays as set at launch.
 */
using UnityEngine;

public class Missile : SyncedEntity
{
    public struct DirectionState : ISerializable
    {
        public Vector2 Direction;

        public void Read(StateStream stream)
        {
            Direction = ValueCodec.ReadVector2(stream);
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WriteVector2(stream, Direction);
        }

        public int GetSize()
        {
            return SizeTable.Vector2Size();
        }
    }
    
    public struct SpeedSnapshot : ISerializable
    {
        public Vector2 Position;
        public float Angle;
        public float Speed;
    
        public void Read(StateStream stream)
        {
            Position = ValueCodec.ReadPosition(stream);
            Angle = ValueCodec.ReadAngle(stream);
            Speed = ValueCodec.ReadFloat(stream);
        }
    
        public void Write(StateStream stream)
        {
            ValueCodec.WritePosition(stream, Position);
            ValueCodec.WriteAngle(stream, Angle);
            ValueCodec.WriteFloat(stream, Speed);
        }

        public int GetSize()
        {
            return SizeTable.PositionSize() + SizeTable.AngleSize() + SizeTable.FloatSize();
        }
    }
    
    private Rigidbody2D body;
    
    private bool isFinished;
    
    /// <summary>
    /// Damage per touch; at zero or below, touches do nothing.
    /// </summary>
    [System.NonSerialized]
    public int HitDamage = 750;
    
    [System.NonSerialized]
    public float MaxSpeed = 15;
    [System.NonSerialized]
    public float InitialSpeed = 1f;
    [System.NonSerialized]
    public float Acceleration = 30;
    
    /// <summary>
    /// Launch direction, used without normalizing, so its length scales the speed.
    /// </summary>
    Vector2 direction;
    float currentSpeed;
    
    void Awake()
    {
        body = GetComponent<Rigidbody2D>();
    }
    
    protected override void OnInitialize()
    {
        DirectionState launch = (DirectionState)GetInitState();

        direction = launch.Direction;
        currentSpeed = InitialSpeed;
        
        EffectPool.Spawn(StringDecoder.gtg("투원적_출발_FX") , owner.Weapon.BodySprite().bounds.center, Quaternion.identity);
        
        AudioController.Play(StringDecoder.gtg("마법사.투원온_점화_회전"),0.75f); 
        
    }
    
    public override void OnActivate()
    {
        // Example with a 0.02 s fixed step: the speed goes from 1 to 1.6 on the first call and
        // reaches the 15 cap on the 24th.
        currentSpeed += Acceleration * Time.fixedDeltaTime;
        // With the lower bound equal to the value itself, this only caps the speed at MaxSpeed.
        currentSpeed = Mathf.Clamp(currentSpeed,currentSpeed, MaxSpeed);
        // The velocity is rebuilt from direction and speed on each call, overriding any physics
        // change to it.
        body.velocity = direction * currentSpeed;
    }
    
    public override void OnRelease()
    {
        body.simulated = false;

        var particleSystems = GetComponentsInChildren<ParticleSystem>();
        // Stops every child particle system before the object goes away.
        foreach (var particles in particleSystems)
        {
            particles.Stop();
        }
        
        Destroy(gameObject);
    }

    public override ISerializable CaptureState()
    {
        // Clamping before the capture keeps the sent position within ±15 on both axes.
        ClampToArena();
        
        SpeedSnapshot snapshot;
        snapshot.Position = transform.position;
        snapshot.Angle = transform.eulerAngles.z;
        snapshot.Speed = currentSpeed;

        return snapshot;
    }
    
    public override void RestoreState(ISerializable data)
    {
        // Velocity isn't restored; the next OnActivate rebuilds it from the kept direction and
        // this speed.
        SpeedSnapshot snapshot = (SpeedSnapshot)data;
        transform.position = snapshot.Position;
        transform.eulerAngles = new Vector3(0, 0, snapshot.Angle);
        currentSpeed = snapshot.Speed; //누적된 스피드값
    }
    
    public override bool IsFinished()
    {
        // Leaving the box on either axis sets the flag, which then stays true.
        if (transform.position.y > 15f || transform.position.y < -15f ||
            transform.position.x < -15f || transform.position.x > 15f)
        {
            ClampToArena(); //마지막 위치 갱신 전송
            isFinished = true;
        }
            
        return isFinished;
    }

    void ClampToArena()
    {
        Vector3 p = transform.position;
        p.x = Mathf.Clamp(p.x, -15, 15);
        p.y = Mathf.Clamp(p.y, -15, 15);
        transform.position = p;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        Collider2D col = collider;
        int layer = col.gameObject.layer;
        Hit(layer, col);
    }

    private void Hit(int layer, Collider2D collider)
    {
        if (layer == (int) PhysicsLayer.GetChangeAndBuff)
        {
            IMover target = collider.attachedRigidbody.GetComponent<IMover>();
            if (HitDamage > 0)
            {
                // The hit point is the target's own position, and the direction points from the
                // target toward the missile; nothing here ends the missile afterwards.
                target.ApplyHit(HurtType.SmallHurt, HitDamage, target.GetPosition(), transform.position-target.AttachedTransform().position);
            }
        }
        else if (layer == (int)PhysicsLayer.WeaponHeadCollider)
        {
        }           
        else if (layer == (int)PhysicsLayer.WeaponGripCollider) {
            
        }
        else if (layer == (int)PhysicsLayer.Hud) {
            
        }
        else if (layer == (int)PhysicsLayer.Ground) {
            
        }
        else if (layer == (int)PhysicsLayer.Default) {
            
        }
        else if (layer == (int)PhysicsLayer.Prop0) {
            
        }
        else if (layer == (int)PhysicsLayer.Prop1) {
            
        }
    }
}
