/*
 * Points HOME at a fresh temporary folder so HablemosDAO creates its SQLite file there. It then
 * checks that one saved entry is found and read back by id 1, and that the file is
 * Documents/PrivoTecDB.db3 under that folder.
 */
using System;
using System.IO;
using PrivoTec.DAO;
using PrivoTec.Entity;
using Xunit;

namespace PrivoTec.Tests
{
    public class HablemosDAOTests
    {
        [Fact]
        public void GuardaYLeeLaEntradaDesdeSQLite()
        {
            string home = Path.Combine(Path.GetTempPath(), "privotec-" + Guid.NewGuid());
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);

            HablemosDAO dao = new HablemosDAO();
            Assert.False(dao.isHablemosEntityInDB());
            dao.saveHablemosEntity(new HablemosEntity { Number = "3001234567", Done = true });

            Assert.True(dao.isHablemosEntityInDB());
            Assert.Equal("3001234567", dao.getHablemosEntity(1).Number);
            Assert.True(File.Exists(Path.Combine(home, "Documents", "PrivoTecDB.db3")));
        }
    }
}
