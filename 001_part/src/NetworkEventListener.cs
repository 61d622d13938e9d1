/*
 * Bolt global event listener whose BoltStartBegin override has an empty body.
 */
using Bolt;

[BoltGlobalBehaviour]
public class NetworkEventListener : GlobalEventListener
{
    public override void BoltStartBegin()
    {
    }
}
