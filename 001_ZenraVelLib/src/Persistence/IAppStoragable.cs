/*
 * Requires storable objects to expose a class ID and an instance ID.
 */
namespace ZenraVel.Lib.Persistence;
public interface IAppStoragable
{
    string ClassId { get; set; }
    string Id { get; set; }
}
