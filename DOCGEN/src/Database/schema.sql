-- The EDOKA documents and the parameters of their final PDF.
CREATE TABLE dokument (
    dokumentid serial PRIMARY KEY,
    dokumenttypnr text, vorlagenr text, dokumentdatum text, termin text, bezeichnung text,
    partnernr text, ersteller text, verantwortlich text, zustaendig text, team text,
    unterschrift_links text, unterschrift_rechts text, status text, as_faksimile text,
    lock text, direct_to_archive text, result_as_pdf text, barcode boolean, printlogo boolean,
    doktype text NOT NULL DEFAULT '',
    extension text NOT NULL DEFAULT '',
    dokument bytea
);

-- Funktion 1: replacement in the whole document, 2: split at section OfficeElementInhaltNeu,
-- 3: replacement in one copy. OfficeElementType 2: custom property, 3: barcode, 4: text.
CREATE TABLE Relaunch_View_PDF_Parameter (
    dokumentid integer NOT NULL REFERENCES dokument,
    sort integer NOT NULL DEFAULT 0,
    Funktion integer NOT NULL,
    OfficeElementType integer NOT NULL DEFAULT 0,
    OfficeElement text,
    OfficeElementInhaltAlt text,
    OfficeElementInhaltNeu text,
    Kopienummer integer NOT NULL DEFAULT 0,
    dokumentteil integer NOT NULL DEFAULT 0
);
