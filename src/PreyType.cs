/// <summary>
/// Animal IDs, as SpawnManager.spawnAnimal takes them.
/// </summary>
public enum PreyType {
	Lion = 0,
	Lioness = 1,
	Bear = 2,
	Zebra = 3,
	Buffalo = 4,
	Rhino = 12,
	Elephant = 13,
	Tyrannosaurus = 17,
	Compsognathus = 18,
	Diplodocus = 19,
	Parasaurolophus = 20,
	Stegosaurus = 21,
	Sabertooth = 22
}
