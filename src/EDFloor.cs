/*
 * Builds one floor of rooms, lays them out, and tracks the actors standing on it. Awake sizes the
 * room array from rooms and finds the camera's WombatManager, whose left edge and width anchor
 * every horizontal calculation. SpawnRooms or InsertRoom fill the slots, and OrderRooms packs the
 * rooms left to right. The same width is cut into spawn_regions equal regions for spawning and
 * region lookup. Actors register through AddActor, and the query methods filter that shared list
 * by group, distance, bounds and targetability. The On* and Notify methods pass enter, spawn,
 * death and change events to subscribers and to the other actors.
 */
using UnityEngine;
using System.Collections.Generic;

public class EDFloor : MonoBehaviour {

    public string uid;
    /// <summary>
    /// Slot count for Rooms, read once in Awake to size the array, so changing it later does not
    /// resize it.
    /// </summary>
    public int rooms;
    public int level;
    public string name;
    /// <summary>
    /// Only handed back by CenterRoomIndex; nothing in this class checks it against rooms.
    /// </summary>
    public int centerRoom;

    public ED_FLOOR_TYPES floorType;
    public ED_FLOOR_THEMES theme;
    public ED_BEDROCK_TYPES bedrockType;

    public Rect dimensions;
    /// <summary>
    /// Added to every room's x in SpawnRooms and OrderRooms, which shifts the whole row.
    /// </summary>
    public Vector2 offset = Vector2.zero;
    public int spawn_regions = 3; //i.e. 3 = left.mid.right
    /// <summary>
    /// Prefabs for slots without a template; SpawnRooms draws each one at most once per call, while
    /// InsertRoom(int) may repeat one.
    /// </summary>
    public GameObject[] room_pool;
    /// <summary>
    /// Optional per-slot prefabs: a non-null entry at index i fixes room i, and a shorter array
    /// leaves the later slots random.
    /// </summary>
    public GameObject[] template;

    public EDGame Game;

    /// <summary>
    /// One entry per slot, left to right; an entry stays null until a room is placed there.
    /// </summary>
    private EDRoom[] Rooms;
    private Transform sepTop;
    private Transform sepBot;
    private WombatManager manager;
    private BoxCollider2D collider;
    /// <summary>
    /// Actors on this floor, kept free of duplicates by AddActor; every query method reads it.
    /// </summary>
    private List<EDActorBase> Actors;
    private EDGameEntity overlay;

    public event EDActorDeathEventHandler onActorDeath;
    public event EDActorGenericEventHandler onActorSpawn;
    public event EDActorMobileEventHandler onActorEnter;
    public event EDActorMobileEventHandler onActorEnterRegion;
    public event EDFloorEventHandler onChange;

    /// <summary>
    /// Needs rooms set beforehand and a main camera that carries a WombatManager, or the lookups
    /// below fail.
    /// </summary>
    void Awake() {
        sepTop =  transform.Find("floor-separator-up");
        sepBot = transform.Find("floor-separator-down");
        manager = Camera.main.GetComponent<WombatManager>();
        collider = GetComponent<BoxCollider2D>();
        Rooms = new EDRoom[rooms];
        Actors = new List<EDActorBase>();
        Game = (EDGame) manager.Game;
    }

    void Start() {
        if(sepTop != null) {
            // Puts the top separator just above the floor's height at z -3; before any room exists
            // Height returns 2, so it lands at 2.01.
            sepTop.localPosition = new Vector3(0.0f, (Height() + 0.01f), -3f);
        }

        if(sepBot != null) {
            sepBot.localPosition = new Vector3(0.0f, 0.0f, -3f);
        }
    }

    /// <summary>
    /// Raises onChange with this floor as sender, but only when something has subscribed.
    /// </summary>
    public void OnChange(EDFloorEvent e) {
        if(onChange != null) {
            onChange(this, e);
        }
    }

    public string DescriptiveName() {
        // For example, name "Crypt" at level 2 gives "Crypt [Level 2]".
        return name + " [Level " + level.ToString() + "]";
    }

    public EDRoom[] GetRooms() {
        return Rooms;
    }

    public void SpawnRooms() {
        int i = 0;
        float x = 0;

        EDRoom cur;
        GameObject roomObject;

        // Works on a copy so removals leave room_pool intact; the pool must hold at least as many
        // prefabs as there are slots without a template.
        List<GameObject> room_list = new List<GameObject>(room_pool);

        for(; i < rooms; ++i) {
            if(Rooms[i] != null) {
                Destroy(Rooms[i].gameObject);
            }

            if(template.Length > i && template[i] != null) {
                roomObject = template[i];
            }
            else {
                //select and remove randomly
                roomObject = room_list[Random.Range(0, room_list.Count)];
                room_list.Remove(roomObject);
            }

            cur = (Instantiate(roomObject) as GameObject).GetComponent<EDRoom>();
            cur.SetParent(gameObject, -1.0f); //in front of the floor actor(s)?
            cur.Move(0.0f, 0.0f); //We have to inform the room of a temporary movement so that it can update the BackgroundMask, axis is arbitrary here.
            // With manager.left = -5 and rooms 2 wide, room 0 centres at -5 + 0 + 1 = -4 and room
            // 1 at -5 + 2 + 1 - 0.01 = -2.01, because x adds up the widths already placed.
            cur.Move(((manager.left) + (x) + ((cur.Width() / 2.0f) - (0.01f * i)) + offset.x), 0.0f, 1f); //We are expecting entire numbers from the BackgroundBounds, therefore it would be ideal for us to offset the Rooms by 0.01f each.
            x += cur.Width();
            Rooms[i] = cur;
        }
    }

    /// <summary>
    /// Recomputes the same positions as SpawnRooms for the rooms already in place; every slot must
    /// be filled, since a null entry has no Width.
    /// </summary>
    public void OrderRooms() {
        float x = 0;
        int i = 0;
        foreach(EDRoom cur in Rooms) {
            cur.Move(((manager.left) + (x) + ((cur.Width() / 2.0f) - (0.01f * i)) + offset.x), 0.0f, 1f); //We are expecting entire numbers from the BackgroundBounds, therefore it would be ideal for us to offset the Rooms by 0.01f each.
            x += cur.Width();
            i++;
        }
    }

    public EDRoom InsertRoom(int index) {
        // Draws from the whole pool, so unlike SpawnRooms the prefab may repeat one already on the
        // floor.
        return InsertRoom(room_pool[Random.Range(0, room_pool.Length)], index);
    }

    public EDRoom InsertRoom(GameObject roomPrefab, int index) {
        EDRoom added = (Instantiate(roomPrefab) as GameObject).GetComponent<EDRoom>();
        added.SetParent(gameObject, -1.0f); //in front of the floor actor(s)?
        // The old occupant is destroyed before it is replaced, and the whole row is laid out again
        // so a different width shifts the later rooms.
        if(Rooms[index] != null) {
            Destroy(Rooms[index].gameObject);
        }
        Rooms[index] = added;
        OrderRooms();

        return added;
    }

    public int CenterRoomIndex() {
        return centerRoom;
    }

	public void UpdateDimensions() {
		// Spans manager.width centred on the floor's x, with its bottom at the floor's y and its
		// height taken from Height.
		dimensions = new Rect(transform.position.x - manager.width/2, transform.position.y, manager.width, Height());
	}

    public float Height() {
        // Covers both a call before Awake and a first slot not yet filled; only the first room's
        // height is used.
        if(Rooms == null || Rooms[0] == null) {
            return 2.0f; //default to 2 -- the height of a single room.
        }
        return Rooms[0].Height();
    }

    public float Y() {
        return transform.localPosition.y;
    }

    public float GetRegionWidth() {
        // For example, a width of 9 with 3 regions gives 3 per region.
        return manager.width / spawn_regions;
    }

    public int GetCenterRegion() {
        // spawn_regions/2 is integer division done before Ceil, so 3 gives 1, 4 gives 2 and 5
        // gives 2, counting regions from zero.
        return (int) Mathf.Ceil(spawn_regions/2); // 0 + 1-th region of 3, is the 2nd region.
    }

    public float GetRegionSpawnPoint(int region) {
        float w = GetRegionWidth(); //i.e. X of a single region
        // Centre of the region: with left -4.5 and a region width of 3, region 1 gives -4.5 + 3 +
        // 1.5 = 0.
        return manager.left + (region * w + (w / 2));
    }

    /// <summary>
    /// Returns the first region whose right edge is at or past x, so an x exactly on a boundary
    /// belongs to the left region. An x left of manager.left gives 0, and an x past the last edge
    /// ends the loop with i = spawn_regions + 1, which gives spawn_regions. For example, with left
    /// -4.5 and width 3, x = 0 fails edge -1.5, passes edge 1.5, and gives 1.
    /// </summary>
    public int GetRegionIndex(float x) {
        int i = 0;
        float rRight;
        float rWidth = GetRegionWidth();
        for(i = 1; i <= spawn_regions; ++i) {
            rRight = manager.left + (i * rWidth);
            if(rRight >= x) {
                return i - 1;
            }
        }
        return i - 1;
    }

    public float GetCenterRegionSpawnPoint() {
        return GetRegionSpawnPoint(GetCenterRegion());
    }

    public EDActorBase SetActorSpawn(GameObject actorPrefab, int region) {
        EDActorBase actor = (Instantiate(actorPrefab) as GameObject).GetComponent<EDActorBase>();
        // The actor remembers its prefab, and the prefab's name becomes the fallback uid.
        actor.fromPrefab = actorPrefab;
        return SetActorSpawn(actor, region, actorPrefab.name);
    }

    public EDActorBase SetActorSpawn(EDActorBase actor, int region, string uid = "") {
        // The actor joins the floor, is placed at the region's centre (y 0.1, z -2) and gets that
        // region as home, all before its AI starts and the spawn events fire.
        actor.MoveToFloor(this);
        actor.Move(GetRegionSpawnPoint(region), 0.1f, -2f);
        actor.Home = new EDActorHome(this, region);
        actor.EnableAI();
        EDActorEvent e = new EDActorEvent(actor, null);
        actor.OnSpawn(e);
        // The same event goes first to the actor's own handler, then to the floor's subscribers.
        OnActorSpawn(e);
        actor.ShowCustomEffectVisual(actor.Game.effectHire);
        // The uid is set only after the events, so spawn handlers still see it empty; an existing
        // uid is never overwritten.
        if(actor.uid == string.Empty && uid != string.Empty) {
            actor.uid = uid;
        }
        return actor;
    }

    public void AddActor(EDActorBase actor) {
        // A second add of an actor already in the list does nothing.
        if(Actors.Find(x => x == actor) == null) {
            Actors.Add(actor);
        }
    }

    public void RemoveActor(EDActorBase actor) {
        if(Actors.Find(x => x == actor) != null) {
            Actors.Remove(actor);
        }
    }

    public List<EDActorBase> GetAllActors() {
        // Returns the live list rather than a copy, so changes made through it change the floor's
        // actors.
        return Actors;
    }

    public bool HasActorGroup(ED_ACTOR_GROUPS t, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        // Matches any actor other than excluding whose group equals t (or differs from it when
        // reverse is set), that is targetable and inside the dungeon bounds. Unlike the list
        // methods, this one compares ED_ACTOR_GROUPS.Both literally and does not treat it as any
        // group.
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && x.IsWithinDungeonBounds())) > -1;
    }

    public bool HasActorGroup(ED_ACTOR_GROUPS t, EDActorConditionDelegate condition, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && condition(x) && x.IsWithinDungeonBounds())) > -1;
    }

    public bool HasActorGroupInRange(ED_ACTOR_GROUPS t, float xPos, float range = 0.3f, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        // Distance is inclusive: with the default range of 0.3, an actor exactly 0.3 from xPos
        // counts.
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && Mathf.Abs(xPos - x.X()) <= range && x.IsWithinDungeonBounds())) > -1;
    }

    public bool HasActorGroupInRange(ED_ACTOR_GROUPS t, float xPos, EDActorConditionDelegate condition, float range = 0.3f, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && Mathf.Abs(xPos - x.X()) <= range && condition(x) && x.IsWithinDungeonBounds())) > -1;
    }

    public bool HasActorGroupPastPoint(ED_ACTOR_GROUPS t, float xPos, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        // Strictly right of xPos, so an actor standing exactly at xPos matches neither this nor
        // HasActorGroupBeforePoint.
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && x.X() > xPos && x.IsWithinDungeonBounds())) > -1;
    }

    public bool HasActorGroupBeforePoint(ED_ACTOR_GROUPS t, float xPos, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        return Actors.FindIndex(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && x.X() < xPos && x.IsWithinDungeonBounds())) > -1;
    }

    public EDActorBase GetActorGroupInRange(ED_ACTOR_GROUPS t, float xPos, float range = 0.3f, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        // Returns the first match in list order, not the nearest, or null if none match.
        return Actors.Find(x => (x != excluding && (!reverse ? x.group == t : x.group != t) && x.Targetable(excluding, includeDead) && Mathf.Abs(xPos - x.X()) <= range && x.IsWithinDungeonBounds()));
    }

    public List<EDActorBase> GetAllActorsOfGroupInRange(ED_ACTOR_GROUPS t, float xPos, float range, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        List<EDActorBase> group = new List<EDActorBase>();
        float dist;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            // ED_ACTOR_GROUPS.Both skips the group test entirely, so reverse has no effect with
            // it.
            if(t != ED_ACTOR_GROUPS.Both && ((a.group != t && !reverse) || (a.group == t && reverse))) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            if(dist <= range) {
                group.Add(a);
            }
        }
        return group;
    }

    /// <summary>
    /// Same filters as the group version, without any group test; returns an empty list when
    /// nothing qualifies.
    /// </summary>
    public List<EDActorBase> GetAllActorsInRange(float xPos, float range, EDActorBase excluding = null, bool includeDead = false) {
        List<EDActorBase> found = new List<EDActorBase>();
        float dist;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            if(dist <= range) {
                found.Add(a);
            }
        }
        return found;
    }

    public List<EDActorBase> GetAllActorsInRange(float xPos, float range, EDActorConditionDelegate condition, EDActorBase excluding = null, bool includeDead = false) {
        List<EDActorBase> found = new List<EDActorBase>();
        float dist;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            // The caller's condition runs before the distance test, so it is also called for
            // actors that turn out to be out of range.
            if(!condition(a)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            if(dist <= range) {
                found.Add(a);
            }
        }
        return found;
    }

    public List<EDActorBase> GetAllActorsOfGroupInRange(ED_ACTOR_GROUPS t, float xPos, float range, EDActorConditionDelegate condition, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        List<EDActorBase> group = new List<EDActorBase>();
        float dist;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            if(t != ED_ACTOR_GROUPS.Both && ((a.group != t && !reverse) || (a.group == t && reverse))) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            if(!condition(a)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            if(dist <= range) {
                group.Add(a);
            }
        }
        return group;
    }

    public EDActorBase GetActorGroupClosestInRange(ED_ACTOR_GROUPS t, float xPos, float range = 0.3f, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        float dist;
        // Because this starts at 99, an actor 99 or more away is never chosen, even with a larger
        // range.
        float last = 99f;
        EDActorBase found = null;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            if(t != ED_ACTOR_GROUPS.Both && ((a.group != t && !reverse) || (a.group == t && reverse))) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            // The strict < keeps the earlier actor on a tie; actors 0.2 and 0.1 from xPos with
            // range 0.3 end on the one at 0.1.
            if(dist < last && dist <= range) {
                last = dist;
                found = a;
            }
        }
        return found;
    }

    public EDActorBase GetActorGroupClosestInRange(ED_ACTOR_GROUPS t, float xPos, float range, EDActorConditionDelegate condition, bool reverse = false, EDActorBase excluding = null, bool includeDead = false) {
        float dist;
        float last = 99f;
        EDActorBase found = null;
        foreach(EDActorBase a in Actors) {
            if(a == excluding || !a.IsWithinDungeonBounds()) continue;
            if(t != ED_ACTOR_GROUPS.Both && ((a.group != t && !reverse) || (a.group == t && reverse))) continue;
            if(!a.Targetable(excluding, includeDead)) continue;
            if(!condition(a)) continue;
            dist = Mathf.Abs(a.X() - xPos);
            if(dist < last && dist <= range) {
                last = dist;
                found = a;
            }
        }
        return found;
    }

    //Actor Related
    public EDActorHero GetHero(ED_HERO_CLASSES heroClass, bool reverse = false, bool includeDead = false) {
        // Returns the first hero in list order whose class matches (or differs, when reverse is
        // set); it skips only dead heroes and does not check targetability or bounds.
        EDActorHero actor;
        foreach(EDActorBase a in Actors) {
            if(a.group == ED_ACTOR_GROUPS.Heroes) {
                if(a.dead && !includeDead) continue;
                // Any actor in the Heroes group must be an EDActorHero, or this cast throws.
                actor = (EDActorHero)a;
                if((!reverse && actor.heroClass == heroClass) || (reverse && actor.heroClass != heroClass)) {
                    return actor;
                }
            }
        }
        return null;
    }

    //Events
    public void OnActorEnter(EDActorMobileEvent e) {
        // Subscribers hear first; then each other actor on the floor gets a fresh event naming the
        // arrival.
        if(onActorEnter != null) {
            onActorEnter(this, e);
        }

        foreach(EDActorBase a in Actors) {
            if(e.Actor != a) { //The MoveGenericCheck (from EDActorBase) handles checking for room collision
                //Send over other actors
                a.OnOtherEnterFloor(new EDActorEvent(e.Actor, null));
            }
        }
    }

    public void OnActorEnterRegion(EDActorMobileEvent e) {
        if(onActorEnterRegion != null) {
            //Send overview for user customized alerts
            onActorEnterRegion(this, e);
        }
    }

    public void OnActorSpawn(EDActorEvent e) {
        if(onActorSpawn != null) {
            //Send overview for spawn
            onActorSpawn(this, e);
        }
    }

    public void OnActorDeath(EDActorDeathEvent e) {
        //Overview of death
        if(onActorDeath != null) {
            onActorDeath(this, e);
        }
    }

    public void NotifyDeath(EDActorDeathEvent e) {
        // The other actors react before floor subscribers get onActorDeath; the dead actor itself
        // is skipped.
        foreach(EDActorBase a in Actors) {
            if(e.Actor != a) {
                //Send over other actors
                a.OnOtherDeath(e);
            }
        }

        OnActorDeath(e);
    }

    public void DisplayTrapDestructionEffect(EDActorTrap trap) {
        // The effect is parented at z -3, placed at the trap's x and at y 1, and removed after 1.5
        // seconds.
        EDGameEntity effect = (Instantiate(Game.effectTrapDestruction) as GameObject).GetComponent<EDGameEntity>();
        effect.SetParent(gameObject, -3.0f);
        effect.Move(trap.X(), 1.0f);
        effect.GetComponent<ParticleSystem>().Play();
        Game.AudioConstruct();
        
        Destroy(effect.gameObject, 1.5f);
    }

    public void SetOverlay(GameObject prefab, float duration) {
        // Keeps only one overlay at a time; Unity reports a destroyed object as equal to null, so
        // this branch is skipped once the previous overlay has expired.
        if(overlay != null) {
            Destroy(overlay.gameObject);
        }
        overlay = (Instantiate(prefab) as GameObject).GetComponent<EDGameEntity>();
        overlay.SetParent(gameObject, -10.0f);
        Destroy(overlay.gameObject, duration);
    }
}
