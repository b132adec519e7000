// Tests of MoleculeGameMain: ten odd molecules win; an even one costs a life.
using System.Linq;
using UnityEngine;
using Xunit;

public class MoleculeGameMainTests
{
    /// <summary>Waits for a molecule whose shown numbers are odd (or even), and clicks its first atom.</summary>
    static void ClickMolecule(bool odd)
    {
        // 200 tries of 0.2 s give up after 40 s without clicking, and the asserts then fail.
        for (int tries = 0; tries < 200; tries++)
        {
            Host.Run("wait 0.2");
            Atom atom = Engine.Roots.Select(r => r.GetComponent<Molecule_Script>()).Where(m => m != null).Select(m => m.atom[0])
                .FirstOrDefault(a => a.atomNumbers.Sum(n => n.CurrentChildIndex) > 0 && a.atomNumbers[2].CurrentChildIndex % 2 == (odd ? 1 : 0));
            if (atom != null)
            {
                Host.Run("click " + atom.name);
                return;
            }
        }
    }

    [Fact]
    public void TenOddMoleculesWin()
    {
        Host.Start("MoleculeGameMain");
        for (int i = 0; i < 10; i++) ClickMolecule(odd: true);
        Assert.True(Play.Said("die(1)"));
    }

    [Fact]
    public void EvenMoleculeCostsALife()
    {
        Host.Start("MoleculeGameMain");
        ClickMolecule(odd: false);
        Assert.True(Play.Said("Bad Click"));
        Assert.Equal(2, Play.Lives());
    }
}
