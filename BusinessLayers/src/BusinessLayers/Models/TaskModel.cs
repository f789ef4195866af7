/*
 * Pairs a Task with a string identifier.
 */
using System.Threading.Tasks;

namespace BusinessLayers.Models
{
    public class TaskModel
    {
        public string Id { get; set; }

        public Task Task { get; set; }
    }
}
