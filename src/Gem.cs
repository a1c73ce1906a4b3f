// A gem orb: picking it up earns `cost` gems (and as much score).
public class Gem : Orb
{
	public int cost = 1;
}
