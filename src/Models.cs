/*
 * Maps the ALL_EVENTS and USERS tables to Entity Framework 6 entity classes, read and written
 * through one DbContext whose connection string is looked up in configuration under the name
 * eventuEntities2, with no database initializer run for it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

namespace EventUfinal.Models
{
    public class eventuEntities2 : DbContext
    {
        // The tables come from db/schema.sql, not from EF.
        static eventuEntities2() { Database.SetInitializer<eventuEntities2>(null); }
        public eventuEntities2() : base("name=eventuEntities2") { }
        public DbSet<ALL_EVENTS> ALL_EVENTS { get; set; }
        public DbSet<USER> USERS { get; set; }
    }

    /// <summary>
    /// The Table attribute pins the table name, which EF's pluralizing table name convention would
    /// otherwise derive from the class name.
    /// </summary>
    [Table("ALL_EVENTS")]
    public class ALL_EVENTS
    {
        public int id { get; set; }
        public string title { get; set; }
        public string venue { get; set; }
        public long start_timestamp { get; set; }
        public string cost { get; set; }
    }

    [Table("USERS")]
    public class USER
    {
        /// <summary>
        /// Needed because users_id fits neither EF's Id nor USERId key convention, whereas
        /// ALL_EVENTS.id is found by convention.
        /// </summary>
        [Key]
        public int users_id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public DateTime? birthday { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string street { get; set; }
        public string user_image { get; set; }
    }
}
