/// <summary>
/// Home of an actor, a floor and a region; X asks that floor for the region's spawn point.
/// </summary>
public class EDActorHome {
    public EDFloor Floor;
    public int region;
    public EDActorHome(EDFloor F, int r) {
        Floor = F;
        region = r;
    }
    public float X() {
        return Floor.GetRegionSpawnPoint(region);
    }
}
