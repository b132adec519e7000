// Scene of MoleculeGameMain: two spawners launch molecules by turns; click an atom of a molecule whose numbers are odd.
using System.Linq;
using UnityEngine;
using static Build;

public static partial class Scenes
{
    public static void MoleculeGameMain()
    {
        // A molecule prefab named name, with atoms name1 .. nameN, each showing a number of three digits h, t, u.
        static Molecule_Script Molecule(string name, int atoms)
        {
            Molecule_Script molecule = Obj<Molecule_Script>(name);
            molecule.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
            molecule.atom = Enumerable.Range(1, atoms).Select(i =>
            {
                Atom atom = Obj<Atom>(name + i, molecule.gameObject, i - 1, 0);
                atom.gameObject.AddComponent<CircleCollider2D>();
                atom.atomNumbers = new[] { Sequence("h", atom.gameObject), Sequence("t", atom.gameObject), Sequence("u", atom.gameObject) };
                return atom;
            }).ToArray();
            return Engine.MarkPrefab(molecule);
        }

        // A spawner at (x, -8) that launches its molecule upwards at 5 units a second.
        static Spawner Spawner(string name, float x, Molecule_Script prefab)
        {
            Spawner spawner = Obj<Spawner>(name, null, x, -8);
            spawner.spawnPrefabs = new[] { prefab };
            spawner.goToThisPositions = Obj(name + "Aim", null, -x / 2, 10);
            spawner.LauchForce = 5;
            return spawner;
        }

        MainCamera();
        MoleculeGameMain game = Obj<MoleculeGameMain>("game");
        game.lifeHUD = Lives();
        Clips(game);
        game.stretchFX = Effect("stretchFX").gameObject;
        game.spawners = new[] { Spawner("left", -6, Molecule("A", 3)), Spawner("right", 6, Molecule("B", 2)) };
    }
}
