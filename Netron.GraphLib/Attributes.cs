//The namespace of the GraphLib attributes, which ClassShapeContainers.cs imports; none of them is used yet
namespace Netron.GraphLib.Attributes
{
}
