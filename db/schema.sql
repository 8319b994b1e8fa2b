-- MariaDB schema of the EDI module. The database is named dbo, so the given SQL's dbo.<table>
-- works unchanged. Only the columns the code uses exist.

CREATE TABLE IF NOT EXISTS mans (
    mans_mandant    TINYINT UNSIGNED NOT NULL,
    mans_ilnummer   VARCHAR(13),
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
    PRIMARY KEY (fili_mandant, fili_key_fili)
);

CREATE TABLE IF NOT EXISTS aaus (
    aaus_mandant    TINYINT UNSIGNED NOT NULL,
    aaus_key_agru   INT NOT NULL,
    aaus_key_aaus   TINYINT UNSIGNED NOT NULL,
    aaus_lianr      VARCHAR(30),
    aaus_farbe      VARCHAR(20),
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

-- issue 16: GS1 CSV despatch advice import (desk, desp, dipr, lief)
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
    PRIMARY KEY (lief_mandant, lief_key_lief)
);

-- issue 7: EDIFACT intake (ORDRSP into ordk/ordp, DESADV into dadk/dadp)
CREATE TABLE IF NOT EXISTS ordk (
    ordk_key_ordk                 INT NOT NULL AUTO_INCREMENT,
    ordk_mandant                  TINYINT UNSIGNED NOT NULL,
    ordk_auftragsnummer_haendler  VARCHAR(35),
    ordk_auftragsnummer_lieferant VARCHAR(35),
    ordk_funktion                 VARCHAR(3),
    ordk_bestnr                   INT,
    ordk_editdat                  DATETIME,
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
    ordp_menge        DECIMAL(15, 3),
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
    dadk_editdat                  DATETIME,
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

-- issue 10: POP3 mailboxes whose attachments are fetched (MailVerarbeiter, EmailClient)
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
