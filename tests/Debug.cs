using System.Linq;
using UnityEngine;
using Xunit;
public class DebugTests : GameTest
{
    [Fact]
    public void Dbg()
    {
        var sb = new System.Text.StringBuilder();
        Play();
        sb.Append(Run("slide SteerHelperSlider 0"));
        for (int i = 0; i < 12; i++)
        {
            sb.Append(Run("wait 10"));
            sb.Append(Run("show Player"));
            foreach (var c in Traffic()) sb.Append($"  {c.name} {c.transform.position} v={c.GetComponent<Rigidbody>().velocity} rot={c.transform.rotation.y:0.0}\n");
            foreach (var c in GameObject.FindGameObjectsWithTag("Road")) sb.Append($"  {c.name} {c.transform.position}\n");
            foreach (var c in GameObject.FindGameObjectsWithTag("Pickupable")) sb.Append($"  {c.name} {c.transform.position}\n");
            foreach (var c in GameObject.FindGameObjectsWithTag("Graphic")) sb.Append($"  {c.name} {c.transform.position} {c.GetComponentInChildren<TextMesh>()?.text}\n");
        }
        System.IO.File.WriteAllText("/tmp/dbg.txt", sb + log.ToString());
    }
}
