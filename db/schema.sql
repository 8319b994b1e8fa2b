-- MariaDB schema of the EDI module. The database is named dbo, so the given SQL's dbo.<table>
-- works unchanged. Only the columns the code uses exist.

CREATE TABLE IF NOT EXISTS mans (
    mans_mandant    TINYINT UNSIGNED NOT NULL,
    mans_ilnummer   VARCHAR(13),
    mans_vertriebskundennr VARCHAR(20),
    mans_mitg       VARCHAR(10),
    mans_land       VARCHAR(3),
    PRIMARY KEY (mans_mandant)
);

CREATE TABLE IF NOT EXISTS opti (
    opti_mandant    TINYINT UNSIGNED NOT NULL,
    opti_nummer     INT NOT NULL,
    opti_wert       VARCHAR(500),
    PRIMARY KEY (opti_mandant, opti_nummer)
);

CREATE TABLE IF NOT EXISTS edem (
    edem_mandant         TINYINT UNSIGNED NOT NULL,
    edem_edem            DECIMAL(10, 0) NOT NULL,
    edem_format          VARCHAR(20),
    edem_server          VARCHAR(100),
    edem_port            INT NOT NULL DEFAULT 21,
    edem_benutzer        VARCHAR(50),
    edem_passwort        VARCHAR(50),
    edem_verzeichnis     VARCHAR(200),
    edem_bildverzeichnis VARCHAR(200),
    PRIMARY KEY (edem_mandant, edem_edem)
);

CREATE TABLE IF NOT EXISTS exlo (
    exlo_key_exlo        INT NOT NULL AUTO_INCREMENT,
    exlo_mandant         TINYINT UNSIGNED NOT NULL,
    exlo_empfaenger      VARCHAR(13),
    exlo_lieferant       VARCHAR(13),
    exlo_exportgruppe    VARCHAR(10),
    exlo_exporttyp       VARCHAR(20),
    exlo_dateinr         INT NOT NULL DEFAULT 0,
    exlo_bkor_nummer_bis INT NOT NULL DEFAULT 0,
    exlo_nachrichtennr   INT NOT NULL DEFAULT 0,
    exlo_sendedatum      DATETIME,
    exlo_zeitraum_von    DATETIME,
    exlo_zeitraum_bis    DATETIME,
    PRIMARY KEY (exlo_key_exlo)
);

CREATE TABLE IF NOT EXISTS fili (
    fili_mandant    TINYINT UNSIGNED NOT NULL,
    fili_key_fili   INT NOT NULL,
    fili_ilnummer   VARCHAR(13),
    fili_fili       INT NOT NULL DEFAULT 0,
    PRIMARY KEY (fili_mandant, fili_key_fili)
);

CREATE TABLE IF NOT EXISTS aaus (
    aaus_mandant    TINYINT UNSIGNED NOT NULL,
    aaus_key_agru   INT NOT NULL,
    aaus_key_aaus   TINYINT UNSIGNED NOT NULL,
    aaus_nos_aktiv  TINYINT(1) NOT NULL DEFAULT 0,
    aaus_lianr      VARCHAR(30),
    aaus_farbe      VARCHAR(20),
    aaus_absa                 VARCHAR(10),
    aaus_form                 VARCHAR(10),
    aaus_futter               VARCHAR(10),
    aaus_katalognr            VARCHAR(50),
    aaus_lagerplatz           VARCHAR(10),
    aaus_matr                 VARCHAR(10),
    aaus_ordernr              VARCHAR(30),
    aaus_sohle                VARCHAR(10),
    aaus_weite                VARCHAR(10),
    aaus_eigenschaft2         VARCHAR(30),
    aaus_bild_name  VARCHAR(50),
    aaus_editdat    DATETIME,
    PRIMARY KEY (aaus_mandant, aaus_key_agru, aaus_key_aaus)
);

CREATE TABLE IF NOT EXISTS aean (
    aean_mandant          TINYINT UNSIGNED NOT NULL,
    aean_ean13            VARCHAR(20) NOT NULL,
    aean_key_agru         INT NOT NULL,
    aean_key_aaus         TINYINT UNSIGNED NOT NULL,
    aean_pos_ref          TINYINT UNSIGNED NOT NULL,
    aean_key_lief         INT,
    aean_originalgroesse  VARCHAR(10),
    PRIMARY KEY (aean_mandant, aean_ean13)
);

CREATE TABLE IF NOT EXISTS grps (
    grps_mandant          TINYINT UNSIGNED NOT NULL,
    grps_gg               VARCHAR(10) NOT NULL,
    grps_pos_ref          TINYINT UNSIGNED NOT NULL,
    grps_groesse          VARCHAR(10),
    grps_originalgroesse  VARCHAR(10),
    PRIMARY KEY (grps_mandant, grps_gg, grps_pos_ref)
);

CREATE TABLE IF NOT EXISTS attr (
    attr_mandant    TINYINT UNSIGNED NOT NULL,
    attr_key_agru   INT NOT NULL,
    attr_key_aaus   TINYINT UNSIGNED NOT NULL,
    attr_farb_id    VARCHAR(20),
    attr_farb_eas             VARCHAR(20),
    attr_katalog_bez          VARCHAR(50),
    attr_key_kond             INT NOT NULL DEFAULT 0,
    attr_zugabefaehig         TINYINT(1) NOT NULL DEFAULT 0,
    attr_nos_faehig           TINYINT(1) NOT NULL DEFAULT 0,
    attr_vland                VARCHAR(3),
    attr_wwsident             VARCHAR(30),
    attr_prospekt             VARCHAR(30),
    attr_eveinheit            VARCHAR(10),
    attr_key_stkz             INT NOT NULL DEFAULT 0,
    attr_lief_artnr           VARCHAR(30),
    attr_masse                VARCHAR(50),
    attr_matr_bez             VARCHAR(50),
    attr_matr_id              VARCHAR(20),
    attr_oeas                 VARCHAR(3),
    attr_selviro_lieferantenanr VARCHAR(20),
    attr_sortiert             TINYINT(1) NOT NULL DEFAULT 0,
    attr_vertriebsstatus      VARCHAR(20),
    attr_weite_bez            VARCHAR(50),
    attr_weite_id             VARCHAR(6),
    attr_ek_abwicklung        TINYINT UNSIGNED,
    attr_editor     TINYINT UNSIGNED,
    attr_editdat    DATETIME,
    PRIMARY KEY (attr_mandant, attr_key_agru, attr_key_aaus)
);

CREATE TABLE IF NOT EXISTS redu (
    redu_mandant    TINYINT UNSIGNED NOT NULL,
    redu_redgru     VARCHAR(10) NOT NULL,
    PRIMARY KEY (redu_mandant, redu_redgru)
);

CREATE TABLE IF NOT EXISTS pers (
    pers_mandant    TINYINT UNSIGNED NOT NULL,
    pers_key_pers   INT NOT NULL,
    pers_pers       VARCHAR(10),
    PRIMARY KEY (pers_mandant, pers_key_pers)
);

CREATE TABLE IF NOT EXISTS bkor (
    bkor_mandant        TINYINT UNSIGNED NOT NULL,
    bkor_nummer         INT NOT NULL,
    bkor_budat          DATETIME NOT NULL,
    bkor_key_fili       INT NOT NULL,
    bkor_key_agru       INT NOT NULL,
    bkor_key_aaus       TINYINT UNSIGNED NOT NULL,
    bkor_pos_ref        TINYINT UNSIGNED NOT NULL,
    bkor_gg             VARCHAR(10) NOT NULL,
    bkor_menge          DECIMAL(10, 3) NOT NULL,
    bkor_vk_akt_brutto  DECIMAL(12, 2),
    bkor_vk_ist_brutto  DECIMAL(12, 2),
    bkor_redgru         VARCHAR(10),
    bkor_buchart        TINYINT UNSIGNED NOT NULL,
    bkor_bestandsart    CHAR(1) NOT NULL,
    bkor_key_pers       INT,
    PRIMARY KEY (bkor_mandant, bkor_nummer)
);

-- GS1 CSV despatch advice import (desk, desp, dipr, lief)
CREATE TABLE IF NOT EXISTS desk (
    desk_mandant                   TINYINT UNSIGNED NOT NULL,
    desk_key_desk                  INT NOT NULL,
    desk_dateiname                 VARCHAR(260),
    desk_dokument_id               VARCHAR(35),
    desk_dokument_datum            DATETIME,
    desk_datum_versand             DATETIME,
    desk_iln_lieferant             VARCHAR(13),
    desk_iln_hersteller            VARCHAR(13),
    desk_iln_kunde                 VARCHAR(13),
    desk_iln_empfaenger            VARCHAR(13),
    desk_iln_lieferort             VARCHAR(13),
    desk_key_lief                  INT,
    desk_key_herst                 INT,
    desk_key_fili                  INT,
    desk_pakete                    INT NOT NULL DEFAULT 0,
    desk_sendungsnummer            VARCHAR(35),
    desk_auftragsnummer_kunde      VARCHAR(35),
    desk_auftragsnummer_lieferant  VARCHAR(35),
    desk_kundenreferenz            VARCHAR(35),
    desk_status                    TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (desk_mandant, desk_key_desk)
);

CREATE TABLE IF NOT EXISTS desp (
    desp_mandant                   TINYINT UNSIGNED NOT NULL,
    desp_key_desk                  INT NOT NULL,
    desp_key_desp                  INT NOT NULL,
    desp_position                  INT NOT NULL,
    desp_eannr                     VARCHAR(13),
    desp_key_agru                  INT,
    desp_key_aaus                  TINYINT UNSIGNED,
    desp_pos_ref                   TINYINT UNSIGNED,
    desp_menge_versand             INT NOT NULL DEFAULT 0,
    desp_paketnummer               VARCHAR(35),
    desp_auftragsnummer_kunde      VARCHAR(35),
    desp_auftragsnummer_lieferant  VARCHAR(35),
    desp_kundenreferenz            VARCHAR(35),
    desp_status                    TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (desp_mandant, desp_key_desk, desp_key_desp, desp_position)
);

CREATE TABLE IF NOT EXISTS dipr (
    dipr_mandant     TINYINT UNSIGNED NOT NULL,
    dipr_key_dimk    INT NOT NULL,
    dipr_imp_art     VARCHAR(2) NOT NULL,
    dipr_SatzNr      INT NOT NULL,
    dipr_ausfuehrung INT NOT NULL,
    dipr_eannr       VARCHAR(13),
    PRIMARY KEY (dipr_mandant, dipr_key_dimk, dipr_imp_art, dipr_SatzNr, dipr_ausfuehrung)
);

CREATE TABLE IF NOT EXISTS lief (
    lief_mandant     TINYINT UNSIGNED NOT NULL,
    lief_key_lief    INT NOT NULL,
    lief_ilnummer    VARCHAR(13),
    lief_kurz        VARCHAR(40),
    lief_lief        VARCHAR(20),
    lief_waer        VARCHAR(3),
    lief_key_lief_bevorzugt INT,
    lief_ek_abwicklung TINYINT UNSIGNED,
    lief_mbw         DECIMAL(12, 2),
    lief_deldat      DATETIME,
    PRIMARY KEY (lief_mandant, lief_key_lief)
);

-- EDIFACT intake (ORDRSP into ordk/ordp, DESADV into dadk/dadp)
CREATE TABLE IF NOT EXISTS ordk (
    ordk_key_ordk                 INT NOT NULL AUTO_INCREMENT,
    ordk_mandant                  TINYINT UNSIGNED NOT NULL,
    ordk_auftragsnummer_haendler  VARCHAR(35),
    ordk_auftragsnummer_lieferant VARCHAR(35),
    ordk_funktion                 VARCHAR(3),
    ordk_bestnr                   INT,
    ordk_editdat                  DATETIME(3),
    ordk_liefertermin             DATETIME,
    ordk_gln_lieferant            VARCHAR(13),
    ordk_gln_lieferort            VARCHAR(13),
    ordk_gln_warenempfaenger      VARCHAR(13),
    ordk_nos_aktiv                TINYINT(1) NOT NULL DEFAULT 0,
    ordk_status                   TINYINT UNSIGNED NOT NULL DEFAULT 0,
    ordk_vorl_auftrag             TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (ordk_key_ordk)
);

CREATE TABLE IF NOT EXISTS ordp (
    ordp_key_ordp     INT NOT NULL AUTO_INCREMENT,
    ordp_mandant      TINYINT UNSIGNED NOT NULL,
    ordp_key_ordk     INT NOT NULL,
    ordp_ean          VARCHAR(35),
    ordp_katalognr    VARCHAR(35),
    ordp_menge        INT NOT NULL DEFAULT 0,
    ordp_liefertermin DATETIME,
    ordp_ek_brutto    DECIMAL(15, 4),
    ordp_ek_netto     DECIMAL(15, 4),
    ordp_ek_waer      VARCHAR(3),
    ordp_vk_soll      DECIMAL(15, 4),
    ordp_vk_waer      VARCHAR(3),
    ordp_status       TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (ordp_key_ordp)
);

CREATE TABLE IF NOT EXISTS dadk (
    dadk_key_dadk                 INT NOT NULL AUTO_INCREMENT,
    dadk_mandant                  TINYINT UNSIGNED NOT NULL,
    dadk_lieferscheinnummer       VARCHAR(35),
    dadk_funktion                 VARCHAR(3),
    dadk_auftragsnummer_kunde     VARCHAR(35),
    dadk_auftragsnummer_lieferant VARCHAR(35),
    dadk_gln_lieferant            VARCHAR(13),
    dadk_lieferdatum              DATETIME,
    dadk_editdat                  DATETIME(3),
    dadk_status                   TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (dadk_key_dadk)
);

CREATE TABLE IF NOT EXISTS dadp (
    dadp_key_dadp             INT NOT NULL AUTO_INCREMENT,
    dadp_mandant              TINYINT UNSIGNED NOT NULL,
    dadp_key_dadk             INT NOT NULL,
    dadp_ean                  VARCHAR(35),
    dadp_menge                DECIMAL(15, 3),
    dadp_auftragsnummer_kunde VARCHAR(35),
    dadp_nachlieferdatum      DATETIME,
    dadp_status               TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (dadp_key_dadp)
);
-- TD article import (T8): import staging (impk/impa/impg), article tables and their
-- lookups (sais, mwst/mwkz, gebe, lief, trmk, wgru, farb, lein, prla), size runs (grga, frgg,
-- fzgg).
CREATE TABLE IF NOT EXISTS impk (
    impk_mandant        TINYINT UNSIGNED NOT NULL,
    impk_key_impk       INT NOT NULL,
    impk_format         VARCHAR(20),
    impk_dateiname      VARCHAR(255),
    impk_ersteller      VARCHAR(35),
    impk_empfaenger     VARCHAR(35),
    impk_erstelldatum   DATETIME,
    impk_nachrichtenid  INT NOT NULL DEFAULT 0,
    impk_nachrichtennr  VARCHAR(35),
    impk_status         TINYINT UNSIGNED NOT NULL DEFAULT 0,
    impk_editor         TINYINT UNSIGNED,
    impk_editdat        DATETIME,
    PRIMARY KEY (impk_mandant, impk_key_impk)
);

CREATE TABLE IF NOT EXISTS impa (
    impa_mandant                  TINYINT UNSIGNED NOT NULL,
    impa_key_impk                 INT NOT NULL,
    impa_key_impa                 INT NOT NULL,
    impa_aktion                   VARCHAR(10),
    impa_gln_hersteller           VARCHAR(13),
    impa_warengrp                 VARCHAR(10),
    impa_warengrp_bez             VARCHAR(50),
    impa_lianr                    VARCHAR(50),
    impa_libez                    VARCHAR(50),
    impa_farbe                    VARCHAR(20),
    impa_farbe_bez                VARCHAR(50),
    impa_key_saison               INT,
    impa_sais_bez                 VARCHAR(50),
    impa_jzkz                     INT,
    impa_trademark                VARCHAR(20),
    impa_trademark_bez            VARCHAR(50),
    impa_mwst_typ                 SMALLINT NOT NULL DEFAULT 0,
    impa_mwst_satz                DECIMAL(5, 2) NOT NULL DEFAULT 0,
    impa_key_mwkz                 SMALLINT,
    impa_beschreibung             VARCHAR(50),
    impa_onlineshop_beschreibung  VARCHAR(255),
    impa_status                   TINYINT UNSIGNED NOT NULL DEFAULT 0,
    impa_editor                   TINYINT UNSIGNED,
    impa_editdat                  DATETIME,
    PRIMARY KEY (impa_mandant, impa_key_impk, impa_key_impa)
);

CREATE TABLE IF NOT EXISTS impg (
    impg_mandant      TINYINT UNSIGNED NOT NULL,
    impg_key_impk     INT NOT NULL,
    impg_key_impa     INT NOT NULL,
    impg_key_impg     INT NOT NULL,
    impg_ean          VARCHAR(20),
    impg_groesse      VARCHAR(10),
    impg_ek_waehrung  VARCHAR(3),
    impg_ek_kurs      DECIMAL(10, 5),
    impg_vk_waehrung  VARCHAR(3),
    impg_vk_kurs      DECIMAL(10, 5),
    impg_ek_netto     DECIMAL(12, 2),
    impg_vk_soll      DECIMAL(12, 2),
    impg_vk_mond      DECIMAL(12, 2),
    impg_status       TINYINT UNSIGNED NOT NULL DEFAULT 0,
    impg_editor       TINYINT UNSIGNED,
    impg_editdat      DATETIME,
    PRIMARY KEY (impg_mandant, impg_key_impk, impg_key_impa, impg_key_impg)
);

CREATE TABLE IF NOT EXISTS sais (
    sais_mandant     TINYINT UNSIGNED NOT NULL,
    sais_key_saison  INT NOT NULL,
    sais_bez         VARCHAR(50),
    sais_jzkz        INT NOT NULL,
    sais_von         DATE NOT NULL,
    sais_bis         DATE NOT NULL,
    sais_neuanlage   TINYINT(1) NOT NULL DEFAULT 0,
    sais_saison               VARCHAR(10),
    PRIMARY KEY (sais_mandant, sais_key_saison)
);

CREATE TABLE IF NOT EXISTS mwkz (
    mwkz_key_mwkz  SMALLINT NOT NULL,
    mwkz_mwst_typ  SMALLINT NOT NULL,
    PRIMARY KEY (mwkz_key_mwkz)
);

CREATE TABLE IF NOT EXISTS mwst (
    mwst_mandant   TINYINT UNSIGNED NOT NULL,
    mwst_key_mwkz  SMALLINT NOT NULL,
    mwst_proz      DECIMAL(5, 2) NOT NULL,
    PRIMARY KEY (mwst_mandant, mwst_key_mwkz)
);

CREATE TABLE IF NOT EXISTS gebe (
    gebe_mandant   TINYINT UNSIGNED NOT NULL,
    gebe_key_gebe  INT NOT NULL,
    gebe_bez       VARCHAR(50),
    gebe_fedas                TINYINT(1),
    gebe_len_wgru             SMALLINT NOT NULL DEFAULT 0,
    PRIMARY KEY (gebe_mandant, gebe_key_gebe)
);

CREATE TABLE IF NOT EXISTS lein (
    lein_mandant                       TINYINT UNSIGNED NOT NULL,
    lein_key_lief                      INT NOT NULL,
    lein_key_vert                      INT NOT NULL DEFAULT 0,
    lein_eans_nach_x_monaten_loeschen  INT NOT NULL DEFAULT 0,
    lein_bemerkungsfeld       TINYINT(1) NOT NULL DEFAULT 0,
    lein_bestnr_modell_tausch TINYINT(1) NOT NULL DEFAULT 0,
    lein_default_farb         VARCHAR(20),
    lein_default_matr         VARCHAR(10),
    lein_default_wgru         VARCHAR(10),
    lein_farbid_lief_hinter_bestnr TINYINT(1) NOT NULL DEFAULT 0,
    lein_mapping_fedas_auf_eas TINYINT(1) NOT NULL DEFAULT 0,
    lein_stellen_farbid       TINYINT UNSIGNED NOT NULL DEFAULT 0,
    lein_wgru_keine_umsetzung TINYINT(1) NOT NULL DEFAULT 0,
    lein_ek_uebernehmen                TINYINT(1) NOT NULL DEFAULT 0,
    lein_keine_ekbrutto_aenderung      TINYINT(1) NOT NULL DEFAULT 0,
    lein_keine_eknetto_aenderung       TINYINT(1) NOT NULL DEFAULT 0,
    lein_keine_ordrsp                  TINYINT(1) NOT NULL DEFAULT 0,
    lein_keine_ordrspaenderung         TINYINT(1) NOT NULL DEFAULT 0,
    lein_lieferort                     INT NOT NULL DEFAULT 0,
    lein_auftragssplitting             TINYINT(1) NOT NULL DEFAULT 0,
    lein_lego                          TINYINT(1) NOT NULL DEFAULT 0,
    lein_vksoll_in_vkmond     TINYINT(1) NOT NULL DEFAULT 0,
    lein_vksoll_aus_pricat    TINYINT(1) NOT NULL DEFAULT 0,
    lein_eckpreisrundung      TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (lein_mandant, lein_key_lief)
);

CREATE TABLE IF NOT EXISTS trmk (
    trmk_mandant    TINYINT UNSIGNED NOT NULL,
    trmk_trademark  VARCHAR(20) NOT NULL,
    trmk_bez        VARCHAR(50),
    PRIMARY KEY (trmk_mandant, trmk_trademark)
);

CREATE TABLE IF NOT EXISTS wgru (
    wgru_mandant   TINYINT UNSIGNED NOT NULL,
    wgru_warengrp  VARCHAR(10) NOT NULL,
    wgru_bez       VARCHAR(50),
    wgru_ober      VARCHAR(10),
    wgru_editor    TINYINT UNSIGNED,
    wgru_editdat   DATETIME,
    wgru_key_mwkz             SMALLINT,
    PRIMARY KEY (wgru_mandant, wgru_warengrp)
);

CREATE TABLE IF NOT EXISTS farb (
    farb_mandant   TINYINT UNSIGNED NOT NULL,
    farb_farbe     VARCHAR(20) NOT NULL,
    farb_bez       VARCHAR(50),
    farb_standard  TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (farb_mandant, farb_farbe)
);

CREATE TABLE IF NOT EXISTS prla (
    prla_mandant    TINYINT UNSIGNED NOT NULL,
    prla_preislage  SMALLINT NOT NULL,
    prla_von        DECIMAL(12, 2) NOT NULL,
    prla_bis        DECIMAL(12, 2) NOT NULL,
    PRIMARY KEY (prla_mandant, prla_preislage)
);

CREATE TABLE IF NOT EXISTS frgg (
    frgg_gg              VARCHAR(10) NOT NULL,
    frgg_refgg           VARCHAR(10),
    frgg_herkunft        TINYINT UNSIGNED NOT NULL,
    frgg_pos_ref         TINYINT UNSIGNED NOT NULL,
    frgg_eingabegroesse  VARCHAR(10),
    frgg_druckgroesse    VARCHAR(10),
    PRIMARY KEY (frgg_gg, frgg_pos_ref)
);

CREATE TABLE IF NOT EXISTS fzgg (
    fzgg_fedas  VARCHAR(10) NOT NULL,
    fzgg_refgg  VARCHAR(10) NOT NULL,
    PRIMARY KEY (fzgg_fedas, fzgg_refgg)
);

CREATE TABLE IF NOT EXISTS grga (
    grga_mandant      TINYINT UNSIGNED NOT NULL,
    grga_gg           VARCHAR(10) NOT NULL,
    grga_gg_herkunft  VARCHAR(10),
    grga_refgg        VARCHAR(10),
    grga_herkunft     TINYINT UNSIGNED NOT NULL DEFAULT 0,
    grga_editor       TINYINT UNSIGNED,
    grga_editdat      DATETIME,
    PRIMARY KEY (grga_mandant, grga_gg)
);

CREATE TABLE IF NOT EXISTS agru (
    agru_mandant              TINYINT UNSIGNED NOT NULL,
    agru_key_agru             INT NOT NULL,
    agru_artnr                INT NOT NULL DEFAULT 0,
    agru_risiko               VARCHAR(5),
    agru_anlagedatum          DATETIME,
    agru_schaufensterartikel  TINYINT(1) NOT NULL DEFAULT 0,
    agru_key_gebe             INT NOT NULL DEFAULT 0,
    agru_key_lief             INT NOT NULL DEFAULT 0,
    agru_key_herst            INT NOT NULL DEFAULT 0,
    agru_trademark            VARCHAR(20),
    agru_libez                VARCHAR(30),
    agru_warengrp             VARCHAR(10),
    agru_gg                   VARCHAR(10),
    agru_key_saison           INT NOT NULL DEFAULT 0,
    agru_jzkz                 INT,
    agru_key_mwkz             SMALLINT NOT NULL DEFAULT 0,
    agru_editdat              DATETIME,
    agru_deldat               DATETIME,
    agru_edi_artikel          TINYINT(1) NOT NULL DEFAULT 0,
    agru_bez                  VARCHAR(30),
    agru_branche              VARCHAR(10),
    agru_erlebnis             VARCHAR(10),
    agru_key_lief_gh          INT NOT NULL DEFAULT 0,
    agru_limod                VARCHAR(30),
    agru_manueller_artikel    TINYINT(1) NOT NULL DEFAULT 0,
    agru_memo                 TEXT,
    agru_fedas                VARCHAR(6),
    agru_saison               VARCHAR(10),
    agru_ursprungsland        VARCHAR(3),
    agru_key_lief_bevorzugt   INT,
    agru_vpe1                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_vpe2                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_vpe3                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_vpe4                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_vpe5                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_vpe6                 DECIMAL(12, 3) NOT NULL DEFAULT 0,
    agru_matchcode            VARCHAR(20),
    PRIMARY KEY (agru_mandant, agru_key_agru)
);

CREATE TABLE IF NOT EXISTS arek (
    arek_mandant   TINYINT UNSIGNED NOT NULL,
    arek_key_agru  INT NOT NULL,
    arek_key_aaus  TINYINT UNSIGNED NOT NULL,
    arek_pos_ref   TINYINT UNSIGNED NOT NULL,
    arek_ab        DATETIME NOT NULL,
    arek_ek_waer   VARCHAR(3),
    arek_kurs      DECIMAL(10, 5) NOT NULL DEFAULT 1,
    arek_ek_lief   DECIMAL(12, 2),
    arek_netto     DECIMAL(12, 2),
    arek_brutto    DECIMAL(12, 2),
    arek_kosten    DECIMAL(12, 2) NOT NULL DEFAULT 0,
    arek_rabatt    DECIMAL(9, 4) NOT NULL DEFAULT 0,
    arek_aktiv     TINYINT(1) NOT NULL DEFAULT 1,
    arek_editor    TINYINT UNSIGNED,
    arek_editdat   DATETIME,
    PRIMARY KEY (arek_mandant, arek_key_agru, arek_key_aaus, arek_pos_ref, arek_ab)
);

CREATE TABLE IF NOT EXISTS arvk (
    arvk_mandant     TINYINT UNSIGNED NOT NULL,
    arvk_key_agru    INT NOT NULL,
    arvk_key_aaus    TINYINT UNSIGNED NOT NULL,
    arvk_key_fili    INT NOT NULL,
    arvk_pos_ref     TINYINT UNSIGNED NOT NULL,
    arvk_ab          DATETIME NOT NULL,
    arvk_mond        DECIMAL(12, 2) NOT NULL DEFAULT 0,
    arvk_vk_soll     DECIMAL(12, 2),
    arvk_vk_akt      DECIMAL(12, 2) NOT NULL DEFAULT 0,
    arvk_vk_auswert  DECIMAL(12, 2) NOT NULL DEFAULT 0,
    arvk_aufs        DECIMAL(8, 2) NOT NULL DEFAULT 0,
    arvk_preislage   SMALLINT NOT NULL DEFAULT 0,
    arvk_vk_redu     DECIMAL(12, 2),
    arvk_aktiv       TINYINT(1) NOT NULL DEFAULT 1,
    arvk_editor      TINYINT UNSIGNED,
    arvk_editdat     DATETIME,
    PRIMARY KEY (arvk_mandant, arvk_key_agru, arvk_key_aaus, arvk_key_fili, arvk_pos_ref, arvk_ab)
);

ALTER TABLE mans ADD COLUMN IF NOT EXISTS mans_waer VARCHAR(3);
ALTER TABLE aaus
    ADD COLUMN IF NOT EXISTS aaus_imp_art       VARCHAR(5),
    ADD COLUMN IF NOT EXISTS aaus_farbbez       VARCHAR(50),
    ADD COLUMN IF NOT EXISTS aaus_anlagedatum   DATETIME,
    ADD COLUMN IF NOT EXISTS aaus_eigenschaft1  VARCHAR(50),
    ADD COLUMN IF NOT EXISTS aaus_lief_farb_nr  VARCHAR(20),
    ADD COLUMN IF NOT EXISTS aaus_lief_marke    VARCHAR(20);
ALTER TABLE aean
    ADD COLUMN IF NOT EXISTS aean_counter          SMALLINT NOT NULL DEFAULT 1,
    ADD COLUMN IF NOT EXISTS aean_editdat          DATETIME,
    ADD COLUMN IF NOT EXISTS aean_ean13_bereinigt  VARCHAR(20) AS (TRIM(LEADING '0' FROM aean_ean13)) PERSISTENT;
ALTER TABLE grps
    ADD COLUMN IF NOT EXISTS grps_int_pos  TINYINT UNSIGNED NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS grps_druck    VARCHAR(10),
    ADD COLUMN IF NOT EXISTS grps_editor   TINYINT UNSIGNED,
    ADD COLUMN IF NOT EXISTS grps_editdat  DATETIME;
ALTER TABLE attr
    ADD COLUMN IF NOT EXISTS attr_oss          TINYINT(1) NOT NULL DEFAULT 0,
    ADD COLUMN IF NOT EXISTS attr_herst_artnr  VARCHAR(50),
    ADD COLUMN IF NOT EXISTS attr_farb_bez     VARCHAR(50),
    ADD COLUMN IF NOT EXISTS attr_ofedas       VARCHAR(6);

-- EDI value mappings (kums, fwgr) and the data services edex, sarz
CREATE TABLE IF NOT EXISTS kums (
    kums_mandant    TINYINT UNSIGNED NOT NULL,
    kums_kategorie  VARCHAR(4) NOT NULL,
    kums_imp_art    VARCHAR(1) NOT NULL,
    kums_key_dimk   INT NOT NULL,
    kums_imp_bez    VARCHAR(50) NOT NULL,
    kums_wawi_key   VARCHAR(20),
    kums_wawi_bez   VARCHAR(50),
    kums_status     TINYINT(1) NOT NULL DEFAULT 1,
    kums_editdat    DATETIME,
    kums_editor     TINYINT UNSIGNED,
    PRIMARY KEY (kums_mandant, kums_kategorie, kums_imp_art, kums_key_dimk, kums_imp_bez)
);

CREATE TABLE IF NOT EXISTS fwgr (
    fwgr_mandant    TINYINT UNSIGNED NOT NULL,
    fwgr_fedas      VARCHAR(6) NOT NULL,
    fwgr_warengrp   VARCHAR(10),
    fwgr_editor     TINYINT UNSIGNED,
    fwgr_editdat    DATETIME,
    PRIMARY KEY (fwgr_mandant, fwgr_fedas)
);

CREATE TABLE IF NOT EXISTS edex (
    edex_mandant       TINYINT UNSIGNED NOT NULL,
    edex_bestnr        INT NOT NULL,
    edex_key_lief      INT NOT NULL,
    edex_wiederholung  INT NOT NULL,
    PRIMARY KEY (edex_mandant, edex_bestnr, edex_key_lief, edex_wiederholung)
);

CREATE TABLE IF NOT EXISTS sarz (
    sarz_mandant    TINYINT UNSIGNED NOT NULL,
    sarz_key_sarz   INT NOT NULL AUTO_INCREMENT,
    sarz_ean        VARCHAR(20) NOT NULL,
    sarz_key_agru   INT,
    sarz_key_aaus   TINYINT UNSIGNED,
    PRIMARY KEY (sarz_key_sarz)
);

-- W6: master data of the property converters (absa ... kond), kums, stkz, fedas, fwgr, arau
CREATE TABLE IF NOT EXISTS absa (
    absa_mandant TINYINT UNSIGNED NOT NULL,
    absa_absa VARCHAR(10) NOT NULL,
    PRIMARY KEY (absa_mandant, absa_absa)
);
CREATE TABLE IF NOT EXISTS bran (
    bran_mandant TINYINT UNSIGNED NOT NULL,
    bran_branche VARCHAR(10) NOT NULL,
    PRIMARY KEY (bran_mandant, bran_branche)
);
CREATE TABLE IF NOT EXISTS erle (
    erle_mandant TINYINT UNSIGNED NOT NULL,
    erle_erlebnis VARCHAR(10) NOT NULL,
    PRIMARY KEY (erle_mandant, erle_erlebnis)
);
CREATE TABLE IF NOT EXISTS form (
    form_mandant TINYINT UNSIGNED NOT NULL,
    form_form VARCHAR(10) NOT NULL,
    PRIMARY KEY (form_mandant, form_form)
);
CREATE TABLE IF NOT EXISTS futt (
    futt_mandant TINYINT UNSIGNED NOT NULL,
    futt_futter VARCHAR(10) NOT NULL,
    PRIMARY KEY (futt_mandant, futt_futter)
);
CREATE TABLE IF NOT EXISTS lage (
    lage_mandant TINYINT UNSIGNED NOT NULL,
    lage_lagerplatz VARCHAR(10) NOT NULL,
    PRIMARY KEY (lage_mandant, lage_lagerplatz)
);
CREATE TABLE IF NOT EXISTS sohl (
    sohl_mandant TINYINT UNSIGNED NOT NULL,
    sohl_sohle VARCHAR(10) NOT NULL,
    PRIMARY KEY (sohl_mandant, sohl_sohle)
);
CREATE TABLE IF NOT EXISTS matr (
    matr_mandant TINYINT UNSIGNED NOT NULL,
    matr_matr VARCHAR(10) NOT NULL,
    matr_bez VARCHAR(50),
    PRIMARY KEY (matr_mandant, matr_matr)
);
CREATE TABLE IF NOT EXISTS weit (
    weit_mandant TINYINT UNSIGNED NOT NULL,
    weit_weite VARCHAR(10) NOT NULL,
    weit_bez VARCHAR(50),
    PRIMARY KEY (weit_mandant, weit_weite)
);
CREATE TABLE IF NOT EXISTS kond (
    kond_mandant TINYINT UNSIGNED NOT NULL,
    kond_key_kond INT NOT NULL,
    kond_kond VARCHAR(10),
    kond_bez VARCHAR(50),
    kond_rabatt DECIMAL(8, 2) NOT NULL DEFAULT 0,
    PRIMARY KEY (kond_mandant, kond_key_kond)
);
CREATE TABLE IF NOT EXISTS stkz (
    stkz_mandant   TINYINT UNSIGNED NOT NULL,
    stkz_key_stkz  INT NOT NULL,
    stkz_stkz      VARCHAR(6),
    stkz_bez       VARCHAR(50),
    PRIMARY KEY (stkz_mandant, stkz_key_stkz)
);
CREATE TABLE IF NOT EXISTS fedas (
    fedas_fedas  VARCHAR(6) NOT NULL,
    fedas_bez    VARCHAR(100),
    PRIMARY KEY (fedas_fedas)
);
CREATE TABLE IF NOT EXISTS arau (
    arau_mandant      TINYINT UNSIGNED NOT NULL,
    arau_key_gebe     INT NOT NULL,
    arau_pos          TINYINT UNSIGNED NOT NULL,
    arau_eigenschaft  VARCHAR(50),
    arau_laenge       TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (arau_mandant, arau_key_gebe, arau_pos)
);

-- Lanvoro users (benu; mans_mitg in mans above)
CREATE TABLE IF NOT EXISTS benu (
    benu_userid     INT NOT NULL,
    benu_recordtyp  TINYINT,
    benu_domainlogin VARCHAR(100),
    benu_web_passwort VARCHAR(200),
    benu_DelDat     DATETIME,
    benu_DelEditor  TINYINT UNSIGNED,
    PRIMARY KEY (benu_userid)
);


-- POP3 mailboxes whose attachments are fetched (MailVerarbeiter, EmailClient)
CREATE TABLE IF NOT EXISTS mail (
    mail_mandant          TINYINT UNSIGNED NOT NULL,
    mail_mail             INT NOT NULL,
    mail_verarbeitungsart TINYINT UNSIGNED NOT NULL DEFAULT 0,
    mail_server           VARCHAR(100),
    mail_login            VARCHAR(100),
    mail_password         VARCHAR(100),
    mail_ssl              TINYINT(1) NOT NULL DEFAULT 0,
    mail_loeschen         TINYINT(1) NOT NULL DEFAULT 0,
    mail_dateiextension   VARCHAR(20),
    mail_dateifilter      VARCHAR(200),
    PRIMARY KEY (mail_mandant, mail_mail)
);
-- assortment codes (T10/W7): table stkz and the procedure Sp_update_attr_stkz
-- Sets attr_key_stkz (with attr_editor/attr_editdat) of the articles whose EAN (aean) stands in
-- the temporary table vcTempTableName (columns ean, stkz) to the stkz row of that code, for the
-- given Mandant and Editor. Returns one row per failure (column fehler): an EAN unknown to aean
-- or a code unknown to stkz; no rows mean success.
DROP PROCEDURE IF EXISTS Sp_update_attr_stkz;
DELIMITER //
CREATE PROCEDURE Sp_update_attr_stkz(IN vcTempTableName VARCHAR(64), IN viMandant TINYINT UNSIGNED, IN viEditor TINYINT UNSIGNED)
BEGIN
    IF vcTempTableName IS NULL OR vcTempTableName NOT REGEXP '^[A-Za-z0-9_]+$' THEN
        SIGNAL SQLSTATE '45000' SET MESSAGE_TEXT = 'Sp_update_attr_stkz: ungültiger Tabellenname';
    END IF;
    SET @viMandant = viMandant, @viEditor = viEditor;

    SET @sql = CONCAT('UPDATE attr',
        ' JOIN aean ON aean_mandant = attr_mandant AND aean_key_agru = attr_key_agru AND aean_key_aaus = attr_key_aaus',
        ' JOIN `', vcTempTableName, '` t ON t.ean = aean_ean13',
        ' JOIN stkz ON stkz_mandant = attr_mandant AND stkz_stkz = t.stkz',
        ' SET attr_key_stkz = stkz_key_stkz, attr_editor = ?, attr_editdat = NOW()',
        ' WHERE attr_mandant = ?');
    PREPARE befehl FROM @sql;
    EXECUTE befehl USING @viEditor, @viMandant;
    DEALLOCATE PREPARE befehl;

    SET @sql = CONCAT('SELECT CASE WHEN aean_ean13 IS NULL',
        ' THEN CONCAT(''Die EAN '', t.ean, '' ist nicht vorhanden.'')',
        ' ELSE CONCAT(''Das Sortimentskennzeichen '', IFNULL(t.stkz, ''''), '' der EAN '', t.ean, '' ist nicht vorhanden.'') END AS fehler',
        ' FROM `', vcTempTableName, '` t',
        ' LEFT JOIN aean ON aean_mandant = ? AND aean_ean13 = t.ean',
        ' LEFT JOIN stkz ON stkz_mandant = ? AND stkz_stkz = t.stkz',
        ' WHERE aean_ean13 IS NULL OR stkz_key_stkz IS NULL',
        ' ORDER BY t.ean');
    PREPARE befehl FROM @sql;
    EXECUTE befehl USING @viMandant, @viMandant;
    DEALLOCATE PREPARE befehl;
END //
DELIMITER ;
-- ORDRSP processing (orders bkop/bpar/bpag/bafs, order overview bpla, NOS abes/nosl,
-- change log ordc, supplier discounts rabf, conditions akek/akez, currency rates kurs, print
-- presets drvo)
CREATE TABLE IF NOT EXISTS bkop (
    bkop_mandant             TINYINT UNSIGNED NOT NULL,
    bkop_bestnr              INT NOT NULL,
    bkop_key_lief            INT NOT NULL DEFAULT 0,
    bkop_auftragsnr          VARCHAR(30),
    bkop_auftrag_edi         VARCHAR(35),
    bkop_auftrag_lief        VARCHAR(35),
    bkop_beig                VARCHAR(3),
    bkop_key_fili_lieferort  INT,
    bkop_key_vert            INT,
    bkop_statuswe            TINYINT UNSIGNED NOT NULL DEFAULT 0,
    bkop_vorl_auftrag        TINYINT(1) NOT NULL DEFAULT 0,
    bkop_hinweis             VARCHAR(255),
    bkop_bemerkung           VARCHAR(255),
    bkop_bestellt            TINYINT(1) NOT NULL DEFAULT 0,
    bkop_bestelldatum        DATETIME,
    bkop_datum               DATETIME,
    bkop_editdat             DATETIME,
    bkop_editor              TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (bkop_mandant, bkop_bestnr)
);

CREATE TABLE IF NOT EXISTS bpar (
    bpar_mandant    TINYINT UNSIGNED NOT NULL,
    bpar_bestnr     INT NOT NULL,
    bpar_lfd_nr     SMALLINT NOT NULL,
    bpar_key_agru   INT NOT NULL DEFAULT 0,
    bpar_key_aaus   TINYINT UNSIGNED NOT NULL DEFAULT 0,
    bpar_katalognr  VARCHAR(35),
    bpar_fs_anzahl  SMALLINT,
    bpar_fs_eannr   VARCHAR(14),
    bpar_fs_name    VARCHAR(50),
    bpar_fs_nr      INT,
    bpar_kurs       DECIMAL(12, 6) NOT NULL DEFAULT 1,
    bpar_waer       VARCHAR(3),
    bpar_liefzeit   DATETIME NOT NULL,
    PRIMARY KEY (bpar_mandant, bpar_bestnr, bpar_lfd_nr)
);

CREATE TABLE IF NOT EXISTS bpag (
    bpag_mandant         TINYINT UNSIGNED NOT NULL,
    bpag_bestnr          INT NOT NULL,
    bpag_lfd_nr          SMALLINT NOT NULL,
    bpag_key_fili        INT NOT NULL,
    bpag_pos_ref         TINYINT UNSIGNED NOT NULL,
    bpag_key_agru        INT NOT NULL DEFAULT 0,
    bpag_key_aaus        TINYINT UNSIGNED NOT NULL DEFAULT 0,
    bpag_menge           DECIMAL(12, 3) NOT NULL DEFAULT 0,
    bpag_eing_menge      DECIMAL(12, 3),
    bpag_ek              DECIMAL(12, 2) NOT NULL DEFAULT 0,
    bpag_ek_brutto       DECIMAL(12, 2) NOT NULL DEFAULT 0,
    bpag_ek_kosten       DECIMAL(12, 2) NOT NULL DEFAULT 0,
    bpag_ek_lief         DECIMAL(12, 2) NOT NULL DEFAULT 0,
    bpag_vk_soll_brutto  DECIMAL(12, 2) NOT NULL DEFAULT 0,
    bpag_key_akez        INT,
    bpag_liefzeit        DATETIME NOT NULL,
    PRIMARY KEY (bpag_mandant, bpag_bestnr, bpag_lfd_nr, bpag_key_fili, bpag_pos_ref)
);

CREATE TABLE IF NOT EXISTS bafs (
    bafs_mandant   TINYINT UNSIGNED NOT NULL,
    bafs_bestnr    INT NOT NULL,
    bafs_lfd_nr    SMALLINT NOT NULL,
    bafs_pos_ref   TINYINT UNSIGNED NOT NULL,
    bafs_key_agru  INT NOT NULL DEFAULT 0,
    bafs_menge     DECIMAL(12, 3),
    PRIMARY KEY (bafs_mandant, bafs_bestnr, bafs_lfd_nr, bafs_pos_ref)
);

CREATE TABLE IF NOT EXISTS bpla (
    bpla_mandant               TINYINT UNSIGNED NOT NULL,
    bpla_bestnr                INT NOT NULL,
    bpla_lfd_nr                SMALLINT NOT NULL,
    bpla_auftragsnr_lieferant  VARCHAR(35),
    PRIMARY KEY (bpla_mandant, bpla_bestnr, bpla_lfd_nr)
);

CREATE TABLE IF NOT EXISTS abes (
    abes_mandant      TINYINT UNSIGNED NOT NULL,
    abes_key_agru     INT NOT NULL,
    abes_key_aaus     TINYINT UNSIGNED NOT NULL,
    abes_key_fili     INT NOT NULL,
    abes_pos_ref      TINYINT UNSIGNED NOT NULL,
    abes_min_best     DECIMAL(12, 3),
    abes_max_best     DECIMAL(12, 3),
    abes_m_bestand    DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_m_transfer   DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_m_leihgabe   DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_m_dispo      DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_m_bestellt   DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_m_eingang    DECIMAL(12, 3) NOT NULL DEFAULT 0,
    abes_editdat      DATETIME,
    abes_editdat_nos  DATETIME,
    PRIMARY KEY (abes_mandant, abes_key_agru, abes_key_aaus, abes_key_fili, abes_pos_ref)
);

CREATE TABLE IF NOT EXISTS nosl (
    nosl_mandant   TINYINT UNSIGNED NOT NULL,
    nosl_key_agru  INT NOT NULL,
    nosl_key_aaus  TINYINT UNSIGNED NOT NULL,
    nosl_key_lief  INT NOT NULL DEFAULT 0,
    nosl_ohne_startvorgang TINYINT(1) NOT NULL DEFAULT 0,
    nosl_editdat   DATETIME,
    nosl_editor    TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (nosl_mandant, nosl_key_agru, nosl_key_aaus)
);

CREATE TABLE IF NOT EXISTS ordc (
    ordc_mandant      TINYINT UNSIGNED NOT NULL DEFAULT 0,
    ordc_key_ordc     INT NOT NULL AUTO_INCREMENT,
    ordc_key_ordk     INT NOT NULL,
    ordc_bestnr       INT NOT NULL,
    ordc_lfd_nr       SMALLINT NOT NULL,
    ordc_key_agru     INT NOT NULL DEFAULT 0,
    ordc_key_aaus     TINYINT UNSIGNED NOT NULL DEFAULT 0,
    ordc_key_fili     INT NOT NULL DEFAULT 0,
    ordc_pos_ref      TINYINT UNSIGNED NOT NULL DEFAULT 0,
    ordc_menge        DECIMAL(12, 3),
    ordc_liefertermin DATETIME,
    ordc_ek_lief      DECIMAL(12, 2),
    ordc_ek_brutto    DECIMAL(12, 2),
    ordc_ek_netto     DECIMAL(12, 2),
    ordc_vk_soll      DECIMAL(12, 2),
    ordc_kurs         DECIMAL(12, 6),
    ordc_waer         VARCHAR(3),
    ordc_anlagedatum  DATETIME,
    PRIMARY KEY (ordc_key_ordc)
);

CREATE TABLE IF NOT EXISTS rabf (
    rabf_mandant      TINYINT UNSIGNED NOT NULL,
    rabf_key_lief     INT NOT NULL,
    rabf_reihenfolge  SMALLINT NOT NULL,
    rabf_rabatt       DECIMAL(9, 4) NOT NULL DEFAULT 0,
    rabf_bezeichnung  VARCHAR(50),
    PRIMARY KEY (rabf_mandant, rabf_key_lief, rabf_reihenfolge)
);

CREATE TABLE IF NOT EXISTS akez (
    akez_mandant   TINYINT UNSIGNED NOT NULL,
    akez_key_akez  INT NOT NULL,
    akez_editdat   DATETIME,
    PRIMARY KEY (akez_mandant, akez_key_akez)
);

CREATE TABLE IF NOT EXISTS akek (
    akek_mandant      TINYINT UNSIGNED NOT NULL,
    akek_key_akek     INT NOT NULL,
    akek_key_akez     INT NOT NULL DEFAULT 0,
    akek_key_lief     INT NOT NULL DEFAULT 0,
    akek_key_kond     INT,
    akek_warengrp     VARCHAR(10),
    akek_bezeichnung  VARCHAR(50),
    akek_rabatt       DECIMAL(9, 4) NOT NULL DEFAULT 0,
    akek_reihenfolge  SMALLINT NOT NULL DEFAULT 0,
    PRIMARY KEY (akek_mandant, akek_key_akek)
);

CREATE TABLE IF NOT EXISTS kurs (
    kurs_mandant     TINYINT UNSIGNED NOT NULL,
    kurs_key_kurs    INT NOT NULL,
    kurs_waervon     VARCHAR(3) NOT NULL,
    kurs_waerin      VARCHAR(3) NOT NULL,
    kurs_kurs        DECIMAL(12, 6) NOT NULL,
    kurs_ab          DATETIME,
    kurs_bis         DATETIME,
    kurs_key_saison  INT NOT NULL DEFAULT 0,
    PRIMARY KEY (kurs_mandant, kurs_key_kurs)
);

CREATE TABLE IF NOT EXISTS drvo (
    drvo_mandant   TINYINT UNSIGNED NOT NULL,
    drvo_key_fili  INT NOT NULL,
    drvo_referenz  VARCHAR(50),
    PRIMARY KEY (drvo_mandant, drvo_key_fili)
);

-- invoices (INVOIC, files IV*.ASC): heads invk, positions invp, assigned to the
-- despatch advice positions dadp (goods receipts)
CREATE TABLE IF NOT EXISTS invk (
    invk_key_invk        INT NOT NULL AUTO_INCREMENT,
    invk_mandant         TINYINT UNSIGNED NOT NULL,
    invk_rechnungsnummer VARCHAR(35),
    invk_rechnungsdatum  DATETIME,
    invk_gln_lieferant   VARCHAR(13),
    invk_key_lief        INT,
    invk_editdat         DATETIME,
    invk_status          TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (invk_key_invk)
);

CREATE TABLE IF NOT EXISTS invp (
    invp_key_invp             INT NOT NULL AUTO_INCREMENT,
    invp_mandant              TINYINT UNSIGNED NOT NULL,
    invp_key_invk             INT NOT NULL,
    invp_ean                  VARCHAR(35),
    invp_menge                DECIMAL(15, 3) NOT NULL DEFAULT 0,
    invp_preis                DECIMAL(15, 4) NOT NULL DEFAULT 0,
    invp_auftragsnummer_kunde VARCHAR(35),
    invp_key_dadp             INT,
    invp_status               TINYINT UNSIGNED NOT NULL DEFAULT 0,
    PRIMARY KEY (invp_key_invp)
);

-- NOS automatic re-order (supplier settings nose)
CREATE TABLE IF NOT EXISTS nose (
    nose_mandant                    TINYINT UNSIGNED NOT NULL,
    nose_key_lief                   INT NOT NULL,
    nose_aktiv                      TINYINT(1) NOT NULL DEFAULT 0,
    nose_frequenz                   TINYINT UNSIGNED NOT NULL DEFAULT 1,
    nose_datum_letzte_ausfuehrung   DATETIME,
    nose_montag                     TINYINT(1) NOT NULL DEFAULT 0,
    nose_dienstag                   TINYINT(1) NOT NULL DEFAULT 0,
    nose_mittwoch                   TINYINT(1) NOT NULL DEFAULT 0,
    nose_donnerstag                 TINYINT(1) NOT NULL DEFAULT 0,
    nose_freitag                    TINYINT(1) NOT NULL DEFAULT 0,
    nose_samstag                    TINYINT(1) NOT NULL DEFAULT 0,
    nose_sonntag                    TINYINT(1) NOT NULL DEFAULT 0,
    nose_beig                       VARCHAR(3),
    nose_key_fili_lieferort         INT,
    nose_offene_auftraege_nutzen    TINYINT(1) NOT NULL DEFAULT 0,
    nose_artikel_startvorgang       TINYINT UNSIGNED NOT NULL DEFAULT 1,
    nose_dispo_ist_bestand          TINYINT(1) NOT NULL DEFAULT 0,
    nose_auswahl_ist_bestand        TINYINT(1) NOT NULL DEFAULT 0,
    nose_bestand_tage_lieferverzug  INT NOT NULL DEFAULT 0,
    nose_bestand_tage_bis_lieferung INT NOT NULL DEFAULT 0,
    nose_liefertermin_heute_plus    INT NOT NULL DEFAULT 0,
    nose_mindestauftragswert        DECIMAL(12, 2) NOT NULL DEFAULT 0,
    nose_maximalauftragswert        DECIMAL(12, 2) NOT NULL DEFAULT 0,
    nose_auftrag_anlegen_wenn_mindestwert_unterschritten TINYINT(1) NOT NULL DEFAULT 0,
    nose_auftrag_anlegen_wenn_maximalwert_ueberschritten TINYINT(1) NOT NULL DEFAULT 0,
    nose_vpe_aufrunden              TINYINT(1) NOT NULL DEFAULT 0,
    PRIMARY KEY (nose_mandant, nose_key_lief)
);

-- W6: price logic of the catalogue import (exchange rates, sales calculations, corner prices, discounts)
CREATE TABLE IF NOT EXISTS kalk (
    kalk_mandant       TINYINT UNSIGNED NOT NULL,
    kalk_key_kalk      INT NOT NULL,
    kalk_warengrp      VARCHAR(10),
    kalk_key_lief      INT NOT NULL DEFAULT 0,
    kalk_ab            DECIMAL(12, 2) NOT NULL DEFAULT 0,
    kalk_kalkulation   DECIMAL(8, 2) NOT NULL DEFAULT 0,
    kalk_zugabe        TINYINT(1) NOT NULL DEFAULT 0,
    kalk_multiplikator DECIMAL(8, 2) NOT NULL DEFAULT 0,
    PRIMARY KEY (kalk_mandant, kalk_key_kalk)
);

CREATE TABLE IF NOT EXISTS akep (
    akep_mandant   TINYINT UNSIGNED NOT NULL,
    akep_key_akep  INT NOT NULL,
    akep_waer      VARCHAR(3),
    akep_von       DECIMAL(12, 2) NOT NULL,
    akep_bis       DECIMAL(12, 2) NOT NULL,
    akep_eckpreis  DECIMAL(12, 2) NOT NULL,
    PRIMARY KEY (akep_mandant, akep_key_akep)
);

CREATE TABLE IF NOT EXISTS waer (
    waer_mandant   TINYINT UNSIGNED NOT NULL,
    waer_waer      VARCHAR(3) NOT NULL,
    waer_bez       VARCHAR(30),
    PRIMARY KEY (waer_mandant, waer_waer)
);

CREATE TABLE IF NOT EXISTS ambm (
    ambm_mandant        TINYINT UNSIGNED NOT NULL,
    ambm_key_agru       INT NOT NULL,
    ambm_key_aaus       TINYINT UNSIGNED NOT NULL,
    ambm_key_lief       INT NOT NULL,
    ambm_mindest_menge  INT NOT NULL DEFAULT 0,
    ambm_editor         SMALLINT,
    ambm_editdat        DATETIME,
    ambm_anlagedatum    DATETIME,
    PRIMARY KEY (ambm_mandant, ambm_key_agru, ambm_key_aaus, ambm_key_lief)
);

-- W6: shop long text of an article variant (ArtikelImportierer, ShopDatenImplementation)
CREATE TABLE IF NOT EXISTS shag (
    shag_mandant   TINYINT UNSIGNED NOT NULL,
    shag_key_agru  INT NOT NULL,
    shag_key_aaus  TINYINT UNSIGNED NOT NULL,
    shag_memo      TEXT,
    PRIMARY KEY (shag_mandant, shag_key_agru, shag_key_aaus)
);
