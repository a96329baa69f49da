using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace BD
{
    /// <summary>
    /// Nota de voz asociada a un disparo de aviso.
    /// </summary>
    [Table(Name = "dbo.SBA_Audio_DisparoAviso")]
    public class SBA_Audio_DisparoAviso
    {
        #region Campos Privados

        private EntityRef<SBA_Audio> _SBA_Audio;

        #endregion

        #region Columnas

        /// <summary>Identificador de la asociación.</summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, DbType = "Int NOT NULL IDENTITY")]
        public int ID { get; set; }

        /// <summary>Disparo de aviso.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDDisparoAviso { get; set; }

        /// <summary>Audio.</summary>
        [Column(DbType = "Int NOT NULL")]
        public int IDAudio { get; set; }

        #endregion

        #region Asociaciones

        /// <summary>Audio; al asignarlo se inserta con esta fila y su ID pasa a IDAudio.</summary>
        [Association(Name = "SBA_Audio_SBA_Audio_DisparoAviso", Storage = "_SBA_Audio", ThisKey = "IDAudio", OtherKey = "ID", IsForeignKey = true)]
        public SBA_Audio SBA_Audio
        {
            get { return _SBA_Audio.Entity; }
            set
            {
                _SBA_Audio.Entity = value;
                IDAudio = value != null ? value.ID : default(int);
            }
        }

        #endregion
    }
}
