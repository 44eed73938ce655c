// Type-only stand-in for the mesh-cutting library's Edge, which EdgeHit names.
public class Edge { }
